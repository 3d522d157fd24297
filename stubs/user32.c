/* Stand-in for the few user32 entry points that JotNotes calls, which this platform lacks.
 * GetWindowLong and SetWindowLong keep each window's values as they are set.
 * SetWindowsHookEx (WH_KEYBOARD_LL only), CallNextHookEx, UnhookWindowsHookEx and GetKeyState
 * work on the X server's keyboard: the RECORD extension sees every key pressed on the display,
 * a thread of its own calls the hook for each, and the state of each key as those events pass
 * answers GetKeyState. Built into libuser32.so beside JotNotes.exe. */
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <X11/extensions/record.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>

/* ---- GetWindowLong / SetWindowLong ---- */
struct window_long { intptr_t hwnd; int index, value; struct window_long *next; };
static struct window_long *window_longs;
static pthread_mutex_t window_longs_lock = PTHREAD_MUTEX_INITIALIZER;

static struct window_long *find_window_long(intptr_t hwnd, int index, int create)
{
    struct window_long *w;
    for (w = window_longs; w; w = w->next)
        if (w->hwnd == hwnd && w->index == index)
            return w;
    if (!create)
        return NULL;
    w = calloc(1, sizeof *w);
    w->hwnd = hwnd;
    w->index = index;
    w->next = window_longs;
    window_longs = w;
    return w;
}

int GetWindowLong(intptr_t hwnd, int index)
{
    pthread_mutex_lock(&window_longs_lock);
    struct window_long *w = find_window_long(hwnd, index, 0);
    int value = w ? w->value : 0;
    pthread_mutex_unlock(&window_longs_lock);
    return value;
}

int SetWindowLong(intptr_t hwnd, int index, int value)
{
    pthread_mutex_lock(&window_longs_lock);
    struct window_long *w = find_window_long(hwnd, index, 1);
    int previous = w->value;
    w->value = value;
    pthread_mutex_unlock(&window_longs_lock);
    return previous;
}

/* ---- keyboard state and the low-level keyboard hook ---- */
#define WH_KEYBOARD_LL 13
#define WM_KEYDOWN 0x100
#define WM_KEYUP 0x101

typedef struct { uint32_t vkCode, scanCode, flags, time; uintptr_t dwExtraInfo; } KBDLLHOOKSTRUCT;
typedef int (*HOOKPROC)(int nCode, intptr_t wParam, KBDLLHOOKSTRUCT *lParam);

struct hook {
    HOOKPROC proc;
    Display *control, *data;
    XRecordContext context;
    pthread_t thread;
    KeySym *keysyms;
    int min_keycode, keysyms_per_keycode;
};

static volatile unsigned char key_down[256];

/* The Windows virtual-key code of an X key symbol, or 0. */
static int virtual_key(KeySym sym)
{
    if (sym >= XK_a && sym <= XK_z) return 'A' + (int)(sym - XK_a);
    if (sym >= XK_A && sym <= XK_Z) return (int)sym;
    if (sym >= XK_0 && sym <= XK_9) return (int)sym;
    if (sym >= XK_F1 && sym <= XK_F24) return 0x70 + (int)(sym - XK_F1);
    switch (sym) {
    case XK_Shift_L: return 0xA0;
    case XK_Shift_R: return 0xA1;
    case XK_Control_L: return 0xA2;
    case XK_Control_R: return 0xA3;
    case XK_Alt_L: case XK_Meta_L: return 0xA4;
    case XK_Alt_R: case XK_Meta_R: case XK_ISO_Level3_Shift: return 0xA5;
    case XK_BackSpace: return 0x08;
    case XK_Tab: return 0x09;
    case XK_Return: return 0x0D;
    case XK_Escape: return 0x1B;
    case XK_space: return 0x20;
    case XK_Left: return 0x25;
    case XK_Up: return 0x26;
    case XK_Right: return 0x27;
    case XK_Down: return 0x28;
    case XK_Delete: return 0x2E;
    }
    return 0;
}

static void record_callback(XPointer closure, XRecordInterceptData *recorded)
{
    struct hook *hook = (struct hook *)closure;
    if (recorded->category == XRecordFromServer) {
        unsigned char *event = recorded->data;
        int type = event[0] & 0x7f, keycode = event[1];
        KeySym sym = hook->keysyms[(keycode - hook->min_keycode) * hook->keysyms_per_keycode];
        int vk = virtual_key(sym);
        if (vk) {
            key_down[vk] = type == KeyPress;
            /* The generic Shift, Control and Menu codes follow either of their keys. */
            if (vk >= 0xA0 && vk <= 0xA5)
                key_down[0x10 + (vk - 0xA0) / 2] = key_down[vk & ~1] || key_down[vk | 1];
            KBDLLHOOKSTRUCT info = { (uint32_t)vk, (uint32_t)keycode, type == KeyPress ? 0 : 0x80,
                                     (uint32_t)recorded->server_time, 0 };
            hook->proc(0, type == KeyPress ? WM_KEYDOWN : WM_KEYUP, &info);
        }
    }
    XRecordFreeData(recorded);
}

static void *record_thread(void *arg)
{
    struct hook *hook = (struct hook *)arg;
    XRecordEnableContext(hook->data, hook->context, record_callback, (XPointer)hook);
    return NULL;
}

short GetKeyState(int nVirtKey)
{
    /* As on Windows, a key that is down gives a negative value with bit 0x80 set. */
    return (nVirtKey >= 0 && nVirtKey < 256 && key_down[nVirtKey]) ? (short)0xFF80 : 0;
}

intptr_t SetWindowsHookEx(int idHook, HOOKPROC proc, intptr_t hMod, int dwThreadId)
{
    int major, minor, max_keycode;
    (void)hMod; (void)dwThreadId;
    if (idHook != WH_KEYBOARD_LL)
        return 0;
    struct hook *hook = calloc(1, sizeof *hook);
    hook->proc = proc;
    hook->control = XOpenDisplay(NULL);
    hook->data = XOpenDisplay(NULL);
    if (!hook->control || !hook->data || !XRecordQueryVersion(hook->control, &major, &minor))
        goto fail;
    XDisplayKeycodes(hook->control, &hook->min_keycode, &max_keycode);
    hook->keysyms = XGetKeyboardMapping(hook->control, (KeyCode)hook->min_keycode,
                                        max_keycode - hook->min_keycode + 1, &hook->keysyms_per_keycode);
    XRecordClientSpec clients = XRecordAllClients;
    XRecordRange *range = XRecordAllocRange();
    range->device_events.first = KeyPress;
    range->device_events.last = KeyRelease;
    hook->context = XRecordCreateContext(hook->control, 0, &clients, 1, &range, 1);
    XFree(range);
    XSync(hook->control, False);
    if (!hook->context || pthread_create(&hook->thread, NULL, record_thread, hook) != 0)
        goto fail;
    return (intptr_t)hook;
fail:
    if (hook->keysyms) XFree(hook->keysyms);
    if (hook->control) XCloseDisplay(hook->control);
    if (hook->data) XCloseDisplay(hook->data);
    free(hook);
    return 0;
}

int CallNextHookEx(intptr_t hhk, int nCode, intptr_t wParam, intptr_t lParam)
{
    (void)hhk; (void)nCode; (void)wParam; (void)lParam;
    return 0;
}

int UnhookWindowsHookEx(intptr_t hhk)
{
    struct hook *hook = (struct hook *)hhk;
    if (!hook)
        return 0;
    XRecordDisableContext(hook->control, hook->context);
    XSync(hook->control, False);
    pthread_join(hook->thread, NULL);
    XRecordFreeContext(hook->control, hook->context);
    XFree(hook->keysyms);
    XCloseDisplay(hook->control);
    XCloseDisplay(hook->data);
    free(hook);
    return 1;
}
