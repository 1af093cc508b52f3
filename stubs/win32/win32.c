/* Stands in for the Windows user32, gdi32, kernel32 and dwmapi functions that Grid declares
 * (src/API.cs, src/Win32.cs, src/Tool.cs), on an X server: HWND = X window id, input through
 * XTest, low-level hooks fed by Pump() from XInput2 raw events. */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/Xatom.h>
#include <X11/XKBlib.h>
#include <X11/keysym.h>
#include <X11/XF86keysym.h>
#include <X11/extensions/XInput2.h>
#include <X11/extensions/XTest.h>
#include <X11/extensions/XRes.h>
#include <pthread.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))
typedef intptr_t (*HOOKPROC)(int, intptr_t, intptr_t);
typedef uint16_t WCHAR;

static pthread_mutex_t mu;
static pthread_once_t once = PTHREAD_ONCE_INIT;
static Display *D;
static Window R;
static XErrorHandler prev_handler;
static int xi_opcode = -1;

static void init_mutex(void)
{
    pthread_mutexattr_t a;
    pthread_mutexattr_init(&a);
    pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&mu, &a);
}

/* Errors on the library's connection (a stored handle may be gone) are ignored. */
static int on_error(Display *d, XErrorEvent *e)
{
    if (d == D) return 0;
    return prev_handler ? prev_handler(d, e) : 0;
}

/* Takes the lock and returns the library's display (opened lazily), or NULL. */
static Display *lock(void)
{
    pthread_once(&once, init_mutex);
    pthread_mutex_lock(&mu);
    if (!D) {
        XInitThreads();
        D = XOpenDisplay(NULL);
        if (!D) return NULL;
        R = DefaultRootWindow(D);
    }
    XErrorHandler h = XSetErrorHandler(on_error);
    if (h != on_error) prev_handler = h;
    return D;
}
static void unlock(void) { pthread_mutex_unlock(&mu); }

static Atom atom(const char *name) { return XInternAtom(D, name, False); }

/* ---------- per-window table: what X has no word for ---------- */
typedef struct {
    Window w;
    int iconic, maximized, disabled;
    int x, y, cx, cy;            /* geometry before maximize */
    int32_t style, exstyle;
    uint32_t key, lwa;           /* SetLayeredWindowAttributes colour key and flags */
    int margins[4];
    int attrs[48];
} WinInfo;
static WinInfo *wins;
static int nwins;

static WinInfo *info(Window w)
{
    for (int i = 0; i < nwins; i++)
        if (wins[i].w == w) return &wins[i];
    WinInfo *n = realloc(wins, (nwins + 1) * sizeof *n);
    if (!n) return NULL;
    wins = n;
    memset(&wins[nwins], 0, sizeof *n);
    wins[nwins].w = w;
    return &wins[nwins++];
}

/* The ancestor of w that is a child of the root, or 0 for a bad handle. */
static Window toplevel(uintptr_t h)
{
    Window w = (Window)h, root, parent, *kids;
    unsigned n;
    if (!w) return 0;
    for (;;) {
        if (!XQueryTree(D, w, &root, &parent, &kids, &n)) return 0;
        if (kids) XFree(kids);
        if (!parent || parent == root) return w;
        w = parent;
    }
}

static int viewable(Window w)
{
    XWindowAttributes a;
    return XGetWindowAttributes(D, w, &a) && a.map_state == IsViewable;
}

/* Property of 32-bit items; returns the count (0 when absent), *out to be XFree'd. */
static unsigned long prop32(Window w, Atom p, Atom type, unsigned long **out)
{
    Atom t;
    int f;
    unsigned long n = 0, after;
    unsigned char *data = NULL;
    *out = NULL;
    if (XGetWindowProperty(D, w, p, 0, 1024, False, type, &t, &f, &n, &after, &data) != Success)
        return 0;
    if (t != type || f != 32) { if (data) XFree(data); return 0; }
    *out = (unsigned long *)data;
    return n;
}

static int has_above(Window w)
{
    unsigned long *s, n = prop32(w, atom("_NET_WM_STATE"), XA_ATOM, &s);
    Atom above = atom("_NET_WM_STATE_ABOVE");
    int r = 0;
    for (unsigned long i = 0; i < n; i++) if (s[i] == above) r = 1;
    if (s) XFree(s);
    return r;
}

static void set_above(Window w, int on)
{
    Atom st = atom("_NET_WM_STATE"), above = atom("_NET_WM_STATE_ABOVE");
    unsigned long *s, n = prop32(w, st, XA_ATOM, &s), k = 0;
    unsigned long *v = malloc((n + 1) * sizeof *v);
    if (!v) { if (s) XFree(s); return; }
    for (unsigned long i = 0; i < n; i++) if (s[i] != above) v[k++] = s[i];
    if (on) v[k++] = above;
    XChangeProperty(D, w, st, XA_ATOM, 32, PropModeReplace, (unsigned char *)v, (int)k);
    free(v);
    if (s) XFree(s);
}

/* _NET_WM_WINDOW_OPACITY as 0..255, or -1 when absent. */
static int opacity(Window w)
{
    unsigned long *v, n = prop32(w, atom("_NET_WM_WINDOW_OPACITY"), XA_CARDINAL, &v);
    int r = n ? (int)((v[0] & 0xffffffffUL) >> 24) : -1;
    if (v) XFree(v);
    return r;
}

/* ---------- strings ---------- */
static int utf8_to_utf16(const unsigned char *s, size_t len, int latin1, WCHAR *out, int max)
{
    int n = 0;
    if (!out || max <= 0) return 0;
    for (size_t i = 0; i < len && s[i] && n < max - 1;) {
        uint32_t c = s[i++];
        if (!latin1 && c >= 0xc0) {
            int extra = c >= 0xf0 ? 3 : c >= 0xe0 ? 2 : 1;
            c &= 0x3f >> extra;
            while (extra-- && i < len && (s[i] & 0xc0) == 0x80) c = (c << 6) | (s[i++] & 0x3f);
        }
        if (c >= 0x10000) {
            if (n + 2 >= max) break;
            c -= 0x10000;
            out[n++] = 0xd800 | (c >> 10);
            c = 0xdc00 | (c & 0x3ff);
        }
        out[n++] = (WCHAR)c;
    }
    out[n] = 0;
    return n;
}

static int wcmp_ci(const WCHAR *a, const WCHAR *b)
{
    for (;; a++, b++) {
        WCHAR x = *a >= 'a' && *a <= 'z' ? *a - 32 : *a, y = *b >= 'a' && *b <= 'z' ? *b - 32 : *b;
        if (x != y) return 1;
        if (!x) return 0;
    }
}

static int class_of(Window w, WCHAR *buf, int max)
{
    XClassHint ch = {0};
    int n = 0;
    if (max > 0) buf[0] = 0;
    if (!XGetClassHint(D, w, &ch)) return 0;
    if (ch.res_class) n = utf8_to_utf16((unsigned char *)ch.res_class, strlen(ch.res_class), 0, buf, max);
    if (ch.res_name) XFree(ch.res_name);
    if (ch.res_class) XFree(ch.res_class);
    return n;
}

static int title_of(Window w, WCHAR *buf, int max)
{
    Atom t;
    int f, n = 0;
    unsigned long len, after;
    unsigned char *data = NULL;
    if (max > 0) buf[0] = 0;
    if (XGetWindowProperty(D, w, atom("_NET_WM_NAME"), 0, 65536, False, atom("UTF8_STRING"),
                           &t, &f, &len, &after, &data) == Success && data && f == 8) {
        n = utf8_to_utf16(data, len, 0, buf, max);
        XFree(data);
        return n;
    }
    if (data) XFree(data);
    data = NULL;
    if (XGetWindowProperty(D, w, XA_WM_NAME, 0, 65536, False, AnyPropertyType,
                           &t, &f, &len, &after, &data) == Success && data && f == 8)
        n = utf8_to_utf16(data, len, t == XA_STRING, buf, max);
    if (data) XFree(data);
    return n;
}

/* Top-level windows, bottom to top; *out to be XFree'd. */
static unsigned stack(Window **out)
{
    Window root, parent;
    unsigned n = 0;
    *out = NULL;
    if (!XQueryTree(D, R, &root, &parent, out, &n)) return 0;
    return n;
}

/* ---------- windows ---------- */
/* The input focus's top-level; with PointerRoot/None focus the top-level under the pointer. */
static Window foreground(void)
{
    Window f = 0, r = 0, child = 0;
    int revert, rx, ry, wx, wy;
    unsigned m;
    XGetInputFocus(D, &f, &revert);
    if (f != PointerRoot && f != None && f != R) return toplevel(f);
    return XQueryPointer(D, R, &r, &child, &rx, &ry, &wx, &wy, &m) ? child : 0;
}

EXPORT uintptr_t GetForegroundWindow(void)
{
    Window r = 0;
    if (lock()) r = foreground();
    unlock();
    return r;
}

EXPORT int SetForegroundWindow(uintptr_t h)
{
    int ok = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    if (t) {
        XRaiseWindow(D, t);
        if ((ok = viewable(t))) XSetInputFocus(D, t, RevertToPointerRoot, CurrentTime);
        XSync(D, False);
    }
    unlock();
    return ok;
}

EXPORT int ShowWindow(uintptr_t h, int cmd)
{
    int was = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    WinInfo *wi = t ? info(t) : NULL;
    if (wi) {
        was = viewable(t);
        switch (cmd) {
        case 0: /* SW_HIDE */
            XUnmapWindow(D, t);
            break;
        case 2: case 6: case 7: case 11: /* SW_SHOWMINIMIZED, SW_MINIMIZE, SW_SHOWMINNOACTIVE, SW_FORCEMINIMIZE */
            XUnmapWindow(D, t);
            wi->iconic = 1;
            break;
        case 3: { /* SW_MAXIMIZE */
            Window root;
            int x, y;
            unsigned cw, ch, bw, dep;
            if (!wi->maximized && XGetGeometry(D, t, &root, &x, &y, &cw, &ch, &bw, &dep)) {
                wi->x = x; wi->y = y; wi->cx = (int)cw; wi->cy = (int)ch;
                wi->maximized = 1;
            }
            XMoveResizeWindow(D, t, 0, 0, DisplayWidth(D, DefaultScreen(D)), DisplayHeight(D, DefaultScreen(D)));
            XMapWindow(D, t);
            XRaiseWindow(D, t); /* shown maximized and activated */
            XSetInputFocus(D, t, RevertToPointerRoot, CurrentTime);
            wi->iconic = 0;
            break;
        }
        case 1: case 9: /* SW_SHOWNORMAL, SW_RESTORE */
            if (wi->maximized) XMoveResizeWindow(D, t, wi->x, wi->y, (unsigned)wi->cx, (unsigned)wi->cy);
            wi->maximized = 0;
            /* fall through */
        default: /* SW_SHOW and the other showing commands */
            XMapWindow(D, t);
            wi->iconic = 0;
            break;
        }
        XSync(D, False);
    }
    unlock();
    return was;
}

EXPORT int IsIconic(uintptr_t h)
{
    int r = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    WinInfo *wi = t ? info(t) : NULL;
    if (wi && wi->iconic) {
        if (viewable(t)) wi->iconic = 0; /* mapped again by its own program */
        r = wi->iconic;
    }
    unlock();
    return r;
}

EXPORT int IsWindowVisible(uintptr_t h)
{
    int r = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    r = t && viewable(t);
    unlock();
    return r;
}

EXPORT int GetClassName(uintptr_t h, WCHAR *buf, int max)
{
    int n = 0;
    if (!buf || max <= 0) return 0;
    buf[0] = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    if (t) n = class_of(t, buf, max);
    unlock();
    return n;
}

EXPORT int GetWindowText(uintptr_t h, WCHAR *buf, int max)
{
    int n = 0;
    if (!buf || max <= 0) return 0;
    buf[0] = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    if (t) n = title_of(t, buf, max);
    unlock();
    return n;
}

EXPORT int GetWindowThreadProcessId(uintptr_t h, int32_t *pid)
{
    int r = 0;
    if (pid) *pid = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    if (t) {
        XResClientIdSpec spec = { t, XRES_CLIENT_ID_PID_MASK };
        XResClientIdValue *ids = NULL;
        long n = 0;
        if (XResQueryClientIds(D, 1, &spec, &n, &ids) == Success) {
            for (long i = 0; i < n && !r; i++) {
                pid_t p = XResGetClientPid(&ids[i]);
                if (p > 0) r = (int)p;
            }
            XResClientIdsDestroy(n, ids);
        }
        if (!r) { /* a client the server cannot see the pid of: its own word */
            unsigned long *v;
            if (prop32(t, atom("_NET_WM_PID"), XA_CARDINAL, &v)) r = (int)v[0];
            if (v) XFree(v);
        }
    }
    unlock();
    if (pid) *pid = r;
    return r;
}

EXPORT uintptr_t FindWindow(const WCHAR *cls, const WCHAR *title)
{
    WCHAR buf[512];
    Window *w, found = 0;
    if (!lock()) { unlock(); return 0; }
    unsigned n = stack(&w);
    for (unsigned i = n; i-- > 0 && !found;) {
        if (cls) { class_of(w[i], buf, 512); if (wcmp_ci(cls, buf)) continue; }
        if (title) { title_of(w[i], buf, 512); if (wcmp_ci(title, buf)) continue; }
        found = w[i];
    }
    if (w) XFree(w);
    unlock();
    return found;
}

EXPORT uintptr_t GetTopWindow(uintptr_t h)
{
    Window root, parent, *kids = NULL, r = 0;
    unsigned n = 0;
    if (!lock()) { unlock(); return 0; }
    if (XQueryTree(D, h ? (Window)h : R, &root, &parent, &kids, &n) && n) r = kids[n - 1];
    if (kids) XFree(kids);
    unlock();
    return r;
}

EXPORT uintptr_t GetWindow(uintptr_t h, uint32_t cmd)
{
    Window *w, r = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    unsigned n = stack(&w), i;
    for (i = 0; t && i < n && w[i] != t; i++) {}
    if (t && i < n) {
        switch (cmd) {
        case 0: r = w[n - 1]; break;           /* GW_HWNDFIRST: the top */
        case 1: r = w[0]; break;               /* GW_HWNDLAST: the bottom */
        case 2: r = i > 0 ? w[i - 1] : 0; break;     /* GW_HWNDNEXT: next below */
        case 3: r = i + 1 < n ? w[i + 1] : 0; break; /* GW_HWNDPREV: next above */
        }
    }
    if (w) XFree(w);
    unlock();
    return r;
}

EXPORT int SetWindowPos(uintptr_t h, intptr_t after, int x, int y, int cx, int cy, uint32_t flags)
{
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    if (!t) { unlock(); return 0; }
    if (!(flags & 4)) { /* SWP_NOZORDER */
        if (after == -1 || after == -2) {
            set_above(t, after == -1);
            XRaiseWindow(D, t);
        } else if (after == 1) XLowerWindow(D, t);
        else if (after == 0) XRaiseWindow(D, t);
        else {
            Window s = toplevel((uintptr_t)after);
            if (s && s != t) {
                XWindowChanges c = { .sibling = s, .stack_mode = Below };
                XConfigureWindow(D, t, CWSibling | CWStackMode, &c);
            }
        }
    }
    if (!(flags & 2)) XMoveWindow(D, t, x, y);                       /* SWP_NOMOVE */
    if (!(flags & 1) && cx > 0 && cy > 0) XResizeWindow(D, t, (unsigned)cx, (unsigned)cy); /* SWP_NOSIZE */
    if (flags & 0x40) XMapWindow(D, t);                              /* SWP_SHOWWINDOW */
    if (flags & 0x80) XUnmapWindow(D, t);                            /* SWP_HIDEWINDOW */
    if (!(flags & 0x10) && viewable(t) && foreground() != t) {       /* SWP_NOACTIVATE */
        if (flags & 4) XRaiseWindow(D, t);
        XSetInputFocus(D, t, RevertToPointerRoot, CurrentTime);
    }
    XSync(D, False);
    unlock();
    return 1;
}

/* GWL_STYLE bits that X knows; the rest come from the table. */
#define WS_VISIBLE 0x10000000
#define WS_MINIMIZE 0x20000000
#define WS_MAXIMIZE 0x01000000
#define WS_DISABLED 0x08000000
static int32_t read_long(Window t, WinInfo *wi, int index)
{
    if (index == -16) {
        int32_t s = wi->style & ~(WS_VISIBLE | WS_MINIMIZE | WS_MAXIMIZE | WS_DISABLED);
        if (viewable(t)) s |= WS_VISIBLE;
        else if (wi->iconic) s |= WS_MINIMIZE;
        if (wi->maximized) s |= WS_MAXIMIZE;
        if (wi->disabled) s |= WS_DISABLED;
        return s;
    }
    if (index == -20) {
        int32_t s = wi->exstyle & ~0x8;
        if (has_above(t)) s |= 0x8;             /* WS_EX_TOPMOST */
        if (opacity(t) >= 0) s |= 0x80000;      /* WS_EX_LAYERED */
        return s;
    }
    return 0;
}

EXPORT int32_t GetWindowLong(uintptr_t h, int index)
{
    int32_t r = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    WinInfo *wi = t ? info(t) : NULL;
    if (wi) r = read_long(t, wi, index);
    unlock();
    return r;
}

EXPORT int32_t SetWindowLong(uintptr_t h, int index, int32_t v)
{
    int32_t r = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    WinInfo *wi = t ? info(t) : NULL;
    if (wi) {
        r = read_long(t, wi, index);
        if (index == -16) wi->style = v;
        if (index == -20) wi->exstyle = v;
    }
    unlock();
    return r;
}

EXPORT int SetLayeredWindowAttributes(uintptr_t h, uint32_t key, uint8_t alpha, uint32_t flags)
{
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    WinInfo *wi = t ? info(t) : NULL;
    if (wi) {
        wi->key = key;
        wi->lwa = flags;
        wi->exstyle |= 0x80000;
        if (flags & 2) { /* LWA_ALPHA */
            unsigned long v = alpha * 0x01010101UL;
            XChangeProperty(D, t, atom("_NET_WM_WINDOW_OPACITY"), XA_CARDINAL, 32,
                            PropModeReplace, (unsigned char *)&v, 1);
        }
        XSync(D, False);
    }
    unlock();
    return wi != NULL;
}

EXPORT int GetLayeredWindowAttributes(uintptr_t h, uint32_t *key, uint8_t *alpha, uint32_t *flags)
{
    int ok = 0;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    int a = t ? opacity(t) : -1;
    if (a >= 0) {
        WinInfo *wi = info(t);
        if (key) *key = wi ? wi->key : 0;
        if (alpha) *alpha = (uint8_t)a;
        if (flags) *flags = 2 | (wi ? wi->lwa & 1 : 0);
        ok = 1;
    }
    unlock();
    return ok;
}

EXPORT int EnableWindow(uintptr_t h, int enable)
{
    int was = 0;
    if (!lock()) { unlock(); return 0; }
    WinInfo *wi = toplevel(h) ? info((Window)h) : NULL; /* the flag stays on the window given */
    if (wi) { was = wi->disabled; wi->disabled = !enable; }
    unlock();
    return was;
}

EXPORT int32_t DwmExtendFrameIntoClientArea(uintptr_t h, const int *margins)
{
    int32_t r = (int32_t)0x80070006; /* E_HANDLE */
    if (!lock()) { unlock(); return r; }
    Window t = toplevel(h);
    WinInfo *wi = t ? info(t) : NULL;
    if (wi && margins) { memcpy(wi->margins, margins, sizeof wi->margins); r = 0; }
    unlock();
    return r;
}

EXPORT int32_t DwmSetWindowAttribute(uintptr_t h, int attr, const int *value, int size)
{
    int32_t r = (int32_t)0x80070006;
    if (!lock()) { unlock(); return r; }
    Window t = toplevel(h);
    WinInfo *wi = t ? info(t) : NULL;
    if (wi) {
        r = 0;
        if (attr >= 0 && attr < 48 && value && size >= 4) wi->attrs[attr] = *value;
        else r = (int32_t)0x80070057; /* E_INVALIDARG */
    }
    unlock();
    return r;
}

EXPORT intptr_t SendMessage(uintptr_t h, uint32_t msg, intptr_t wp, intptr_t lp)
{
    /* HWND_BROADCAST, WM_SYSCOMMAND, SC_MONITORPOWER: the X screen saver stands for the monitor. */
    if (h == 0xFFFF && msg == 0x112 && (wp & 0xFFF0) == 0xF170 && (lp == 2 || lp == -1)) {
        if (lock()) {
            XForceScreenSaver(D, lp == 2 ? ScreenSaverActive : ScreenSaverReset);
            XSync(D, False);
        }
        unlock();
    }
    return 0;
}

/* ---------- keys ---------- */
static const struct { uint8_t vk; KeySym ks; } keys[] = {
    {0x03, XK_Cancel}, {0x08, XK_BackSpace}, {0x09, XK_Tab}, {0x0C, XK_Clear}, {0x0D, XK_Return},
    {0x10, XK_Shift_L}, {0x11, XK_Control_L}, {0x12, XK_Alt_L}, {0x13, XK_Pause},
    {0x14, XK_Caps_Lock}, {0x1B, XK_Escape}, {0x20, XK_space}, {0x21, XK_Prior}, {0x22, XK_Next},
    {0x23, XK_End}, {0x24, XK_Home}, {0x25, XK_Left}, {0x26, XK_Up}, {0x27, XK_Right},
    {0x28, XK_Down}, {0x29, XK_Select}, {0x2A, XK_Print}, {0x2B, XK_Execute}, {0x2C, XK_Print},
    {0x2D, XK_Insert}, {0x2E, XK_Delete}, {0x2F, XK_Help}, {0x5B, XK_Super_L}, {0x5C, XK_Super_R},
    {0x5D, XK_Menu}, {0x5F, XF86XK_Sleep}, {0x6A, XK_KP_Multiply}, {0x6B, XK_KP_Add},
    {0x6C, XK_KP_Separator}, {0x6D, XK_KP_Subtract}, {0x6E, XK_KP_Decimal}, {0x6F, XK_KP_Divide},
    {0x90, XK_Num_Lock}, {0x91, XK_Scroll_Lock},
    {0xA0, XK_Shift_L}, {0xA1, XK_Shift_R}, {0xA2, XK_Control_L}, {0xA3, XK_Control_R},
    {0xA4, XK_Alt_L}, {0xA5, XK_Alt_R}, {0xA6, XF86XK_Back}, {0xA7, XF86XK_Forward},
    {0xA8, XF86XK_Refresh}, {0xA9, XF86XK_Stop}, {0xAA, XF86XK_Search}, {0xAB, XF86XK_Favorites},
    {0xAC, XF86XK_HomePage}, {0xAD, XF86XK_AudioMute}, {0xAE, XF86XK_AudioLowerVolume},
    {0xAF, XF86XK_AudioRaiseVolume}, {0xB0, XF86XK_AudioNext}, {0xB1, XF86XK_AudioPrev},
    {0xB2, XF86XK_AudioStop}, {0xB3, XF86XK_AudioPlay}, {0xB4, XF86XK_Mail},
    {0xB5, XF86XK_AudioMedia}, {0xB6, XF86XK_Launch0}, {0xB7, XF86XK_Launch1},
    {0xBA, XK_semicolon}, {0xBB, XK_equal}, {0xBC, XK_comma}, {0xBD, XK_minus},
    {0xBE, XK_period}, {0xBF, XK_slash}, {0xC0, XK_grave}, {0xDB, XK_bracketleft},
    {0xDC, XK_backslash}, {0xDD, XK_bracketright}, {0xDE, XK_apostrophe}, {0xE2, XK_less},
    /* only read back (keycode -> VK): */
    {0x0D, XK_KP_Enter}, {0x09, XK_ISO_Left_Tab}, {0xA4, XK_Meta_L}, {0xA5, XK_ISO_Level3_Shift},
    {0x21, XK_KP_Prior}, {0x22, XK_KP_Next}, {0x23, XK_KP_End}, {0x24, XK_KP_Home},
    {0x25, XK_KP_Left}, {0x26, XK_KP_Up}, {0x27, XK_KP_Right}, {0x28, XK_KP_Down},
    {0x2D, XK_KP_Insert}, {0x2E, XK_KP_Delete},
};
#define NKEYS (int)(sizeof keys / sizeof keys[0])

static KeySym vk_to_keysym(int vk)
{
    if (vk >= 'A' && vk <= 'Z') return XK_a + (vk - 'A');
    if (vk >= '0' && vk <= '9') return XK_0 + (vk - '0');
    if (vk >= 0x60 && vk <= 0x69) return XK_KP_0 + (vk - 0x60);
    if (vk >= 0x70 && vk <= 0x87) return XK_F1 + (vk - 0x70);
    for (int i = 0; i < NKEYS; i++) if (keys[i].vk == vk) return keys[i].ks;
    return NoSymbol;
}

static int keysym_to_vk(KeySym ks)
{
    if (ks >= XK_a && ks <= XK_z) return 'A' + (int)(ks - XK_a);
    if (ks >= XK_A && ks <= XK_Z) return 'A' + (int)(ks - XK_A);
    if (ks >= XK_0 && ks <= XK_9) return '0' + (int)(ks - XK_0);
    if (ks >= XK_KP_0 && ks <= XK_KP_9) return 0x60 + (int)(ks - XK_KP_0);
    if (ks >= XK_F1 && ks <= XK_F24) return 0x70 + (int)(ks - XK_F1);
    for (int i = NKEYS; i-- > 0;) if (keys[i].ks == ks) return keys[i].vk; /* L/R codes first */
    return 0;
}

/* Keycode for a VK; a keysym the keymap lacks is bound to a spare keycode. */
static KeyCode vk_keycode(int vk)
{
    KeySym ks = vk_to_keysym(vk);
    if (ks == NoSymbol) return 0;
    KeyCode kc = XKeysymToKeycode(D, ks);
    if (kc) return kc;
    int lo, hi, per;
    XDisplayKeycodes(D, &lo, &hi);
    KeySym *map = XGetKeyboardMapping(D, (KeyCode)lo, hi - lo + 1, &per);
    if (!map) return 0;
    for (int k = hi; k >= lo && !kc; k--) {
        int empty = 1;
        for (int j = 0; j < per; j++) if (map[(k - lo) * per + j] != NoSymbol) empty = 0;
        if (empty) kc = (KeyCode)k;
    }
    XFree(map);
    if (kc) { XChangeKeyboardMapping(D, kc, 1, &ks, 1); XSync(D, False); }
    return kc;
}

static int key_down(const char km[32], KeySym ks)
{
    KeyCode kc = XKeysymToKeycode(D, ks);
    return kc && (km[kc >> 3] >> (kc & 7) & 1);
}

/* State of every VK from a keymap, button and lock masks: 0x80 down, 0x01 toggled. */
static void fill_states(uint8_t st[256], const char km[32], unsigned m, unsigned leds)
{
    memset(st, 0, 256);
    for (int vk = 1; vk < 256; vk++) {
        KeySym s = vk_to_keysym(vk);
        if (s != NoSymbol && key_down(km, s)) st[vk] = 0x80;
    }
    if (m & Button1Mask) st[0x01] = 0x80;
    if (m & Button3Mask) st[0x02] = 0x80;
    if (m & Button2Mask) st[0x04] = 0x80;
    if (key_down(km, XK_Shift_R)) st[0x10] = 0x80;
    if (key_down(km, XK_Control_R)) st[0x11] = 0x80;
    if (key_down(km, XK_Alt_R)) st[0x12] = 0x80;
    if ((m & LockMask) || (leds & 1)) st[0x14] |= 1;
    if (leds & 2) st[0x90] |= 1;
    if (leds & 4) st[0x91] |= 1;
}

/* Current state of every VK. */
static void key_states(uint8_t st[256])
{
    char km[32];
    Window r, c;
    int rx, ry, wx, wy;
    unsigned m = 0;
    XKeyboardState ks;
    XQueryKeymap(D, km);
    XQueryPointer(D, R, &r, &c, &rx, &ry, &wx, &wy, &m);
    XGetKeyboardControl(D, &ks);
    fill_states(st, km, m, (unsigned)ks.led_mask);
}

/* While Pump feeds the hooks: the key state as of the event being delivered. */
static __thread const uint8_t *event_states;

EXPORT int GetKeyboardState(uint8_t *st)
{
    if (!st) return 0;
    if (event_states) { memcpy(st, event_states, 256); return 1; }
    if (!lock()) { unlock(); return 0; }
    key_states(st);
    unlock();
    return 1;
}

EXPORT int16_t GetKeyState(int vk)
{
    uint8_t st[256];
    if (event_states) memcpy(st, event_states, 256);
    else if (!lock()) { unlock(); return 0; }
    else { key_states(st); unlock(); }
    vk &= 0xff;
    return (int16_t)((st[vk] & 0x80 ? 0xFF80 : 0) | (st[vk] & 1));
}

EXPORT int16_t GetAsyncKeyState(int vk)
{
    uint8_t st[256];
    if (!lock()) { unlock(); return 0; }
    key_states(st);
    unlock();
    return (int16_t)(st[vk & 0xff] & 0x80 ? 0x8000 : 0);
}

/* US layout. */
EXPORT int ToAscii(int vk, int scan, const uint8_t *st, uint8_t *buf, int flags)
{
    static const char oem[] = "\xBA;:\xBB=+\xBC,<\xBD-_\xBE.>\xBF/?\xC0`~\xDB[{\xDC\\|\xDD]}\xDE'\"";
    int shift = st && (st[0x10] & 0x80), caps = st && (st[0x14] & 1), ctrl = st && (st[0x11] & 0x80);
    int c = 0;
    (void)scan; (void)flags;
    if (!buf) return 0;
    if (vk >= 'A' && vk <= 'Z') c = ctrl ? vk - 'A' + 1 : (shift ^ caps) ? vk : vk + 32;
    else if (vk >= '0' && vk <= '9') c = shift ? ")!@#$%^&*("[vk - '0'] : vk;
    else if (vk >= 0x60 && vk <= 0x69) c = '0' + vk - 0x60;
    else if (vk == 0x20 || vk == 0x0D || vk == 0x09 || vk == 0x08 || vk == 0x1B) c = vk;
    else if (vk >= 0x6A && vk <= 0x6F && vk != 0x6C) c = "*+?-./"[vk - 0x6A];
    else for (int i = 0; oem[i]; i += 3) if ((uint8_t)oem[i] == vk) c = oem[i + 1 + !!shift];
    if (!c) return 0;
    buf[0] = (uint8_t)c;
    buf[1] = 0;
    return 1;
}

/* ---------- injection; what was injected is not fed back to the hooks ---------- */
typedef struct { int type, detail; long ms; } Injected;
static Injected injected[64];
static int ninjected;

static long now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000L + t.tv_nsec / 1000000;
}

static void remember(int type, int detail)
{
    if (ninjected == 64) memmove(injected, injected + 1, --ninjected * sizeof *injected);
    injected[ninjected++] = (Injected){ type, detail, now_ms() };
}

/* Drops a raw event that the library injected itself. */
static int was_injected(int type, int detail)
{
    long t = now_ms();
    int i, k = 0;
    for (i = 0; i < ninjected; i++) if (t - injected[i].ms < 3000) injected[k++] = injected[i];
    ninjected = k;
    for (i = 0; i < ninjected; i++)
        if (injected[i].type == type && injected[i].detail == detail) {
            memmove(injected + i, injected + i + 1, (--ninjected - i) * sizeof *injected);
            return 1;
        }
    return 0;
}

EXPORT void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, uintptr_t extra)
{
    (void)extra;
    if (!lock()) { unlock(); return; }
    KeyCode kc = flags & 8 ? (KeyCode)(scan + 8) : vk_keycode(vk); /* KEYEVENTF_SCANCODE */
    if (kc) {
        int down = !(flags & 2); /* KEYEVENTF_KEYUP */
        remember(down ? XI_RawKeyPress : XI_RawKeyRelease, kc);
        XTestFakeKeyEvent(D, kc, down, CurrentTime);
        XSync(D, False);
    }
    unlock();
}

static int last_x = -1, last_y = -1; /* pointer at the last pump */

static void button(unsigned b, int down)
{
    remember(down ? XI_RawButtonPress : XI_RawButtonRelease, (int)b);
    XTestFakeButtonEvent(D, b, down, CurrentTime);
}

EXPORT void mouse_event(uint32_t flags, int dx, int dy, uint32_t data, uintptr_t extra)
{
    (void)extra;
    if (!lock()) { unlock(); return; }
    if (flags & 1) { /* MOUSEEVENTF_MOVE */
        if (flags & 0x8000) { /* MOUSEEVENTF_ABSOLUTE, 0..65535 over the screen */
            int s = DefaultScreen(D);
            XTestFakeMotionEvent(D, s, (int)((long)dx * DisplayWidth(D, s) / 65536),
                                 (int)((long)dy * DisplayHeight(D, s) / 65536), CurrentTime);
        } else XTestFakeRelativeMotionEvent(D, dx, dy, CurrentTime);
    }
    static const uint32_t bits[] = { 2, 4, 8, 0x10, 0x20, 0x40 };
    static const unsigned btn[] = { 1, 1, 3, 3, 2, 2 };
    for (int i = 0; i < 6; i++) if (flags & bits[i]) button(btn[i], !(i & 1));
    if (flags & 0x800) { /* MOUSEEVENTF_WHEEL, signed, 120 a notch */
        int d = (int32_t)data, n = abs(d) / 120;
        if (!n && d) n = 1;
        while (n--) { button(d > 0 ? 4 : 5, 1); button(d > 0 ? 4 : 5, 0); }
    }
    XSync(D, False);
    if (flags & 1) { /* the pump must not report this move */
        Window r, c;
        int wx, wy;
        unsigned m;
        XQueryPointer(D, R, &r, &c, &last_x, &last_y, &wx, &wy, &m);
    }
    unlock();
}

/* ---------- hooks ---------- */
typedef struct { intptr_t id; int type; HOOKPROC proc; } HookEntry;
static HookEntry *hooks;
static int nhooks;
static intptr_t next_hook = 0x4000;

EXPORT intptr_t SetWindowsHookEx(int type, HOOKPROC proc, void *hmod, int thread)
{
    intptr_t id = 0;
    (void)hmod; (void)thread;
    if ((type != 13 && type != 14) || !proc) return 0; /* WH_KEYBOARD_LL, WH_MOUSE_LL */
    pthread_once(&once, init_mutex);
    pthread_mutex_lock(&mu);
    HookEntry *n = realloc(hooks, (nhooks + 1) * sizeof *n);
    if (n) {
        hooks = n;
        id = next_hook++;
        hooks[nhooks++] = (HookEntry){ id, type, proc };
    }
    pthread_mutex_unlock(&mu);
    return id;
}

EXPORT int UnhookWindowsHookEx(intptr_t id)
{
    int found = 0;
    pthread_once(&once, init_mutex);
    pthread_mutex_lock(&mu);
    for (int i = 0; i < nhooks; i++)
        if (hooks[i].id == id) {
            memmove(hooks + i, hooks + i + 1, (nhooks - i - 1) * sizeof *hooks);
            nhooks--;
            found = 1;
            break;
        }
    pthread_mutex_unlock(&mu);
    return found;
}

EXPORT intptr_t CallNextHookEx(intptr_t id, int code, intptr_t wp, intptr_t lp)
{
    (void)id; (void)code; (void)wp; (void)lp;
    return 0; /* Pump goes on to the next hook itself */
}

EXPORT int PostThreadMessage(int thread, uint32_t msg, intptr_t wp, intptr_t lp)
{
    (void)thread; (void)msg; (void)wp; (void)lp;
    return 0; /* no thread queues across processes here */
}

EXPORT void *GetModuleHandle(const WCHAR *name)
{
    (void)name;
    return dlopen(NULL, RTLD_LAZY);
}

typedef struct { int32_t x, y; uint32_t mouseData, flags, time; uintptr_t extra; } MSLLHOOKSTRUCT;
typedef struct { uint32_t vkCode, scanCode, flags, time; uintptr_t extra; } KBDLLHOOKSTRUCT;
typedef struct {
    int type; /* 13 keyboard, 14 mouse */
    intptr_t msg;
    union { MSLLHOOKSTRUCT m; KBDLLHOOKSTRUCT k; } u;
    uint8_t st[256]; /* key state as of this event */
} Msg;

static int xtest_dev[8], nxtest;
static char held[256]; /* keycodes down, from raw events */
static unsigned held_buttons, held_leds; /* button mask and lock LEDs, from raw events */

static void held_states(uint8_t st[256])
{
    char km[32] = {0};
    for (int k = 8; k < 256; k++) if (held[k]) km[k >> 3] |= (char)(1 << (k & 7));
    fill_states(st, km, held_buttons, held_leds);
}

static int pump_init(void)
{
    int ev, err, major = 2, minor = 2, n;
    if (xi_opcode >= 0) return 1;
    if (!XQueryExtension(D, "XInputExtension", &xi_opcode, &ev, &err) ||
        XIQueryVersion(D, &major, &minor) != Success) { xi_opcode = -1; return 0; }
    unsigned char bits[XIMaskLen(XI_LASTEVENT)] = {0};
    XIEventMask mask = { XIAllMasterDevices, sizeof bits, bits };
    XISetMask(bits, XI_RawKeyPress);
    XISetMask(bits, XI_RawKeyRelease);
    XISetMask(bits, XI_RawButtonPress);
    XISetMask(bits, XI_RawButtonRelease);
    XISelectEvents(D, R, &mask, 1);
    XIDeviceInfo *di = XIQueryDevice(D, XIAllDevices, &n);
    for (int i = 0; di && i < n && nxtest < 8; i++)
        if (strstr(di[i].name, "XTEST")) xtest_dev[nxtest++] = di[i].deviceid;
    if (di) XIFreeDeviceInfo(di);
    char km[32];
    Window r, c;
    int rx, ry, wx, wy;
    XKeyboardState ks;
    XQueryKeymap(D, km);
    for (int k = 8; k < 256; k++) held[k] = (char)(km[k >> 3] >> (k & 7) & 1);
    XQueryPointer(D, R, &r, &c, &rx, &ry, &wx, &wy, &held_buttons);
    held_buttons &= Button1Mask | Button2Mask | Button3Mask;
    XGetKeyboardControl(D, &ks);
    held_leds = (unsigned)ks.led_mask & 7;
    XSync(D, False);
    return 1;
}

static int is_xtest(int dev)
{
    for (int i = 0; i < nxtest; i++) if (xtest_dev[i] == dev) return 1;
    return 0;
}

static int alt_held(void)
{
    KeyCode a = XKeysymToKeycode(D, XK_Alt_L), b = XKeysymToKeycode(D, XK_Alt_R);
    return (a && held[a]) || (b && held[b]);
}
static int ctrl_held(void)
{
    KeyCode a = XKeysymToKeycode(D, XK_Control_L), b = XKeysymToKeycode(D, XK_Control_R);
    return (a && held[a]) || (b && held[b]);
}

/* Reads what happened since the last call and hands it to the low-level hooks, newest first. */
EXPORT int Pump(void)
{
    Msg msgs[128];
    int n = 0;
    Window r, c;
    int x, y, wx, wy;
    unsigned m;
    if (!lock() || !pump_init()) { unlock(); return -1; }
    if (XQueryPointer(D, R, &r, &c, &x, &y, &wx, &wy, &m) && last_x >= 0 && (x != last_x || y != last_y)) {
        msgs[n].type = 14;
        msgs[n].msg = 0x200; /* WM_MOUSEMOVE */
        held_states(msgs[n].st);
        msgs[n++].u.m = (MSLLHOOKSTRUCT){ x, y, 0, 0, (uint32_t)now_ms(), 0 };
    }
    last_x = x;
    last_y = y;
    while (n < 128 && XPending(D)) {
        XEvent e;
        XNextEvent(D, &e);
        XGenericEventCookie *ck = &e.xcookie;
        if (ck->type != GenericEvent || ck->extension != xi_opcode || !XGetEventData(D, ck)) continue;
        XIRawEvent *re = ck->data;
        int type = re->evtype, d = re->detail, inj = is_xtest(re->sourceid);
        Msg *g = &msgs[n];
        if ((type == XI_RawButtonPress || type == XI_RawButtonRelease) && d >= 1 && d <= 3) {
            unsigned b = Button1Mask << (d - 1); /* Button1..3Mask */
            held_buttons = type == XI_RawButtonPress ? held_buttons | b : held_buttons & ~b;
        }
        if (type == XI_RawKeyPress || type == XI_RawKeyRelease) {
            int down = type == XI_RawKeyPress, was = d > 0 && d < 256 && held[d];
            if (d > 0 && d < 256) held[d] = (char)down;
            KeySym ks = XkbKeycodeToKeysym(D, (KeyCode)d, 0, 0);
            int vk = keysym_to_vk(ks);
            if (down && !was) /* a press flips Caps, Num or Scroll Lock */
                held_leds ^= ks == XK_Caps_Lock ? 1 : ks == XK_Num_Lock ? 2 : ks == XK_Scroll_Lock ? 4 : 0;
            if (!was_injected(type, d) && vk && (down || was)) { /* the server drops a second key-up too */
                int alt = alt_held();
                g->type = 13;
                g->msg = (alt && !ctrl_held() ? 0x104 : 0x100) + !down; /* WM_(SYS)KEYDOWN/UP */
                g->u.k = (KBDLLHOOKSTRUCT){ (uint32_t)vk, (uint32_t)(d - 8),
                    (down ? 0 : 0x80) | (alt ? 0x20 : 0) | (inj ? 0x10 : 0), (uint32_t)re->time, 0 };
                held_states(g->st);
                n++;
            }
        } else if ((type == XI_RawButtonPress || type == XI_RawButtonRelease) && !was_injected(type, d)) {
            int down = type == XI_RawButtonPress;
            static const int wm[] = { 0, 0x201, 0x207, 0x204 }; /* L, M, R down; up = down + 1 */
            uint32_t data = 0;
            g->msg = 0;
            if (d >= 1 && d <= 3) g->msg = wm[d] + !down;
            else if ((d == 4 || d == 5) && down) { g->msg = 0x20A; data = (uint32_t)(d == 4 ? 120 : -120) << 16; }
            if (g->msg) {
                g->type = 14;
                g->u.m = (MSLLHOOKSTRUCT){ x, y, data, inj ? 1u : 0u, (uint32_t)re->time, 0 };
                held_states(g->st);
                n++;
            }
        }
        XFreeEventData(D, ck);
    }
    unlock();

    for (int i = 0; i < n; i++) {
        HOOKPROC procs[32];
        int np = 0;
        pthread_mutex_lock(&mu);
        for (int j = nhooks; j-- > 0 && np < 32;) if (hooks[j].type == msgs[i].type) procs[np++] = hooks[j].proc;
        pthread_mutex_unlock(&mu);
        event_states = msgs[i].st;
        for (int j = 0; j < np; j++)
            if (procs[j](0, msgs[i].msg, (intptr_t)&msgs[i].u)) break;
        event_states = NULL;
    }
    return n;
}

/* ---------- GDI: device contexts and their selected object ---------- */
typedef struct { intptr_t dc; Window w; intptr_t obj; } DC;
static DC *dcs;
static int ndcs;
static intptr_t next_dc = 0x10000;
#define STOCK_BITMAP ((intptr_t)0x0F00) /* what a new DC holds */

static intptr_t new_dc(Window w)
{
    intptr_t h = 0;
    pthread_once(&once, init_mutex);
    pthread_mutex_lock(&mu);
    DC *n = realloc(dcs, (ndcs + 1) * sizeof *n);
    if (n) { dcs = n; h = next_dc++; dcs[ndcs++] = (DC){ h, w, STOCK_BITMAP }; }
    pthread_mutex_unlock(&mu);
    return h;
}

static int free_dc(intptr_t h)
{
    int found = 0;
    pthread_once(&once, init_mutex);
    pthread_mutex_lock(&mu);
    for (int i = 0; i < ndcs; i++)
        if (dcs[i].dc == h) { dcs[i] = dcs[--ndcs]; found = 1; break; }
    pthread_mutex_unlock(&mu);
    return found;
}

EXPORT intptr_t GetDC(uintptr_t h) { return new_dc((Window)h); }
EXPORT int ReleaseDC(uintptr_t h, intptr_t dc) { (void)h; return free_dc(dc); }
EXPORT intptr_t CreateCompatibleDC(intptr_t dc) { (void)dc; return new_dc(0); }
EXPORT int DeleteDC(intptr_t dc) { return free_dc(dc); }

EXPORT intptr_t SelectObject(intptr_t dc, intptr_t obj)
{
    intptr_t prev = 0;
    if (!obj) return 0;
    pthread_once(&once, init_mutex);
    pthread_mutex_lock(&mu);
    for (int i = 0; i < ndcs; i++)
        if (dcs[i].dc == dc) { prev = dcs[i].obj; dcs[i].obj = obj; break; }
    pthread_mutex_unlock(&mu);
    return prev;
}

EXPORT int DeleteObject(intptr_t obj)
{
    /* Bitmap.GetHbitmap's handles belong to libgdiplus; nothing of ours to free. */
    return obj != 0;
}

EXPORT int UpdateLayeredWindow(uintptr_t h, intptr_t dst, const int32_t *pt, const int32_t *size,
                               intptr_t src, const int32_t *srcpt, uint32_t key, const void *blend, uint32_t flags)
{
    (void)dst; (void)src; (void)srcpt; (void)key; (void)blend; (void)flags;
    if (!lock()) { unlock(); return 0; }
    Window t = toplevel(h);
    if (t) {
        if (pt) XMoveWindow(D, t, pt[0], pt[1]);
        if (size && size[0] > 0 && size[1] > 0) XResizeWindow(D, t, (unsigned)size[0], (unsigned)size[1]);
        XSync(D, False);
    }
    unlock();
    return t != 0;
}
