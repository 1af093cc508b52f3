/* Stands in for the Windows Magnifier (magnify.exe): a plain window titled "Magnifier" that stays
 * until it is closed or the process is killed. Compiled, since Mono finds processes by name. */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <stdio.h>
#include <string.h>

int main(void)
{
    Display *d = XOpenDisplay(NULL);
    if (!d) { fprintf(stderr, "magnify: cannot open display\n"); return 1; }
    int s = DefaultScreen(d);
    Window w = XCreateSimpleWindow(d, RootWindow(d, s), 0, 0, 400, 200, 1,
                                   BlackPixel(d, s), WhitePixel(d, s));
    XClassHint ch = { "magnify", "Magnifier" };
    XSetClassHint(d, w, &ch);
    XStoreName(d, w, "Magnifier");
    XChangeProperty(d, w, XInternAtom(d, "_NET_WM_NAME", False), XInternAtom(d, "UTF8_STRING", False),
                    8, PropModeReplace, (unsigned char *)"Magnifier", 9);
    Atom del = XInternAtom(d, "WM_DELETE_WINDOW", False);
    XSetWMProtocols(d, w, &del, 1);
    XSelectInput(d, w, StructureNotifyMask);
    XMapWindow(d, w);
    for (;;) {
        XEvent e;
        XNextEvent(d, &e);
        if (e.type == DestroyNotify) break;
        if (e.type == ClientMessage && (Atom)e.xclient.data.l[0] == del) break;
    }
    XCloseDisplay(d);
    return 0;
}
