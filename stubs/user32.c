/*
 * Stand-in for the few user32 functions that LogicForm calls (NativeMethods), for running
 * the editor under Mono, where there is no user32. Mono loads it as libuser32.so.
 * GetMonitorInfo reports the X display's size as the monitor and its work area; the other
 * functions do nothing and return a neutral value. Each call writes one line to standard
 * error naming the function and its arguments, so a run shows what LogicForm asked of the host.
 */
#include <stdint.h>
#include <stdio.h>

typedef struct _XDisplay Display;
extern Display *XOpenDisplay(const char *name);
extern int XDefaultScreen(Display *display);
extern int XDisplayWidth(Display *display, int screen);
extern int XDisplayHeight(Display *display, int screen);
extern int XCloseDisplay(Display *display);

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { uint32_t cbSize; RECT rcMonitor; RECT rcWork; uint32_t dwFlags; } MONITORINFO;

int ReleaseCapture(void)
{
    fprintf(stderr, "user32: ReleaseCapture()\n");
    return 1;
}

intptr_t SendMessage(void *hwnd, int msg, int wparam, int lparam)
{
    fprintf(stderr, "user32: SendMessage(%p, 0x%X, 0x%X, 0x%X)\n", hwnd, msg, wparam, lparam);
    return 0;
}

int TrackPopupMenuEx(void *menu, unsigned flags, int x, int y, void *hwnd, void *params)
{
    fprintf(stderr, "user32: TrackPopupMenuEx(%p, 0x%X, %d, %d, %p, %p)\n", menu, flags, x, y, hwnd, params);
    return 0;
}

void *GetSystemMenu(void *hwnd, int revert)
{
    fprintf(stderr, "user32: GetSystemMenu(%p, %d)\n", hwnd, revert);
    return NULL;
}

void *MonitorFromWindow(void *hwnd, uint32_t flags)
{
    fprintf(stderr, "user32: MonitorFromWindow(%p, %u)\n", hwnd, flags);
    return (void *)1;
}

int GetMonitorInfo(void *monitor, MONITORINFO *info)
{
    fprintf(stderr, "user32: GetMonitorInfo(%p, %p)\n", monitor, (void *)info);
    Display *display = XOpenDisplay(NULL);
    if (display == NULL)
        return 0;
    int screen = XDefaultScreen(display);
    RECT all = { 0, 0, XDisplayWidth(display, screen), XDisplayHeight(display, screen) };
    XCloseDisplay(display);
    info->rcMonitor = all;
    info->rcWork = all;
    info->dwFlags = 1;
    return 1;
}
