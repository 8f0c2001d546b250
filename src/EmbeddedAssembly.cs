/*
 * Loads DLLs kept as manifest resources of the running assembly and hands them to the runtime when
 * it cannot resolve an assembly. AutoLoad sends each ".dll" resource through the one-argument
 * Load, which derives a temp file name from the resource name. The two-argument Load then loads
 * the bytes from memory, or else from that temp file, and records the result by full name. The
 * resolve handler looks names up through Get, so AutoLoad must run before any code needs those
 * assemblies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace NoMansSaveEditor
{
    public class EmbeddedAssembly
    {
        private static Dictionary<string, Assembly> _dict;

        public static void AutoLoad()
        {
            foreach (string name in Assembly.GetExecutingAssembly().GetManifestResourceNames())
            {
                if (name.EndsWith(".dll")) Load(name);
            }

            // Registered only after every resource is loaded; Get answers null for unknown names,
            // which leaves the request unresolved for other handlers.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => { return Get(e.Name); };
        }

        public static void Load(string embeddedResource, string fileName)
        {
            if (_dict == null) _dict = new Dictionary<string, Assembly>();

            byte[] ba;

            using (Stream stm = Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResource))
            {
                if (stm == null) throw new Exception(embeddedResource + " is not found in Embedded Resources.");

                ba = new byte[(int)stm.Length];
                stm.Read(ba, 0, (int)stm.Length);

                // Loading from bytes is tried first; any failure here, including one from Add, is
                // swallowed and falls through to loading from a file in the temp folder.
                try
                {
                    Assembly asm = Assembly.Load(ba);

                    _dict.Add(asm.FullName, asm);
                    return;
                }
                catch
                {
                }
            }

            bool fileOk = false;

            // The temp copy is rewritten only when it is missing or its SHA-1 hex differs from the
            // resource bytes, so an unchanged file is reused across runs.
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                string fileHash = BitConverter.ToString(sha1.ComputeHash(ba)).Replace("-", string.Empty);

                string filePath = Path.GetTempPath() + fileName;

                if (File.Exists(filePath))
                {
                    byte[] fileBytes = File.ReadAllBytes(filePath);

                    string tmpFileHash = BitConverter.ToString(sha1.ComputeHash(fileBytes)).Replace("-", string.Empty);

                    if (fileHash == tmpFileHash)
                    {
                        fileOk = true;
                    }
                }
            }

            if (!fileOk)
            {
                File.WriteAllBytes(Path.GetTempPath() + fileName, ba);
            }

            Assembly asm2 = Assembly.LoadFile(Path.GetTempPath() + fileName);
            _dict.Add(asm2.FullName, asm2);
        }

        public static void Load(string embeddedResource)
        {
            var sb = new System.Text.StringBuilder();

            bool keepDot = false;
            bool slash = false;

            // Walks the name backwards: the last dot stays, each earlier dot becomes a backslash,
            // and an underscore is dropped and keeps the dot just before it literal.
            // "Root.Libs.Foo.dll" builds "lld.ooF\sbiL\tooR"; GetDirectoryName drops "tooR" and
            // reversing gives "Libs\Foo.dll".
            for (int i = embeddedResource.Length - 1; i >= 0; i--)
            {
                if (embeddedResource[i] == '_')
                {
                    keepDot = true;
                }
                else
                {
                    if (embeddedResource[i] == '.')
                    {
                        if (!keepDot)
                        {
                            if (slash)
                            {
                                sb.Append('\\');
                                continue;
                            }

                            slash = true;
                        }
                    }
                    else
                    {
                        keepDot = false;
                    }

                    sb.Append(embeddedResource[i]);
                }
            }

            string path = Path.GetDirectoryName(sb.ToString());

            path = new string(path.Reverse().ToArray());

            Load(embeddedResource, path);
        }

        public static Assembly Get(string assemblyFullName)
        {
            if (_dict == null || _dict.Count == 0) return null;

            if (!_dict.ContainsKey(assemblyFullName)) return null;

            return _dict[assemblyFullName];
        }
    }
}
