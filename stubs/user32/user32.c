/*
 * Stand-in for Windows' user32.dll on X11, so that EasyStamper runs under Mono (libuser32.so).
 * Only the calls the program makes:
 * - RegisterHotKey / UnregisterHotKey grab the key on the root window and post WM_HOTKEY to the
 *   form as Mono's "_SWF_PostMessageAtom" client message, which arrives in its WndProc.
 * - SetWindowsHookEx (WH_KEYBOARD_LL) / CallNextHookEx / UnhookWindowsHookEx report every key
 *   through the RECORD extension. It only watches: unlike Windows, it cannot swallow a key.
 * Mono opens its display before this library loads and without XInitThreads, so each thread here
 * has a connection of its own, and the hot key connection is shared only under a mutex.
 */
#include <X11/XKBlib.h>
#include <X11/Xlib.h>
#include <X11/extensions/record.h>
#include <X11/keysym.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <unistd.h>

#define WM_HOTKEY 0x0312
#define WM_KEYDOWN 0x0100
#define WM_KEYUP 0x0101
#define WH_KEYBOARD_LL 13
#define LLKHF_UP 0x80

typedef struct { Window hwnd; int id; unsigned mods, vk, state; KeyCode code; } HotKey;
typedef struct { uint32_t vkCode, scanCode, flags, time; uintptr_t dwExtraInfo; } KBDLLHOOKSTRUCT;
typedef intptr_t (*HOOKPROC)(int code, uintptr_t wparam, KBDLLHOOKSTRUCT *lparam);
typedef struct { HOOKPROC proc; Display *ctrl, *data; XRecordContext context; pthread_t thread; volatile int done; unsigned char vk[256]; } Hook;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *display;
static HotKey hotkeys[64];
static int count, refused;
/* a grab also covers CapsLock and NumLock */
static const unsigned locks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

static void post_hotkey(unsigned code, unsigned state)
{
    state &= ShiftMask | ControlMask | Mod1Mask | Mod4Mask;
    for (int i = 0; i < count; i++) {
        if (hotkeys[i].code != code || hotkeys[i].state != state)
            continue;
        XClientMessageEvent message = { .type = ClientMessage, .window = hotkeys[i].hwnd, .format = 32,
            .message_type = XInternAtom(display, "_SWF_PostMessageAtom", False) };
        message.data.l[0] = hotkeys[i].hwnd;
        message.data.l[1] = WM_HOTKEY;
        message.data.l[2] = hotkeys[i].id;
        message.data.l[3] = hotkeys[i].mods | hotkeys[i].vk << 16;
        XSendEvent(display, hotkeys[i].hwnd, False, NoEventMask, (XEvent *)&message);
    }
    XFlush(display);
}

static void *hotkey_loop(void *unused)
{
    struct pollfd fd = { ConnectionNumber(display), POLLIN, 0 };
    for (;;) {
        pthread_mutex_lock(&lock);
        while (XPending(display)) {
            XEvent event;
            XNextEvent(display, &event);
            if (event.type == KeyPress)
                post_hotkey(event.xkey.keycode, event.xkey.state);
        }
        pthread_mutex_unlock(&lock);
        poll(&fd, 1, 100);
    }
    return unused;
}

static int on_error(Display *d, XErrorEvent *error)
{
    refused |= d == display && error->error_code == BadAccess;
    return 0;
}

static void ungrab(const HotKey *key)
{
    for (int i = 0; i < 4; i++)
        XUngrabKey(display, key->code, key->state | locks[i], DefaultRootWindow(display));
}

/* BadAccess: another X client holds the combination */
static int grab(const HotKey *key)
{
    int (*old)(Display *, XErrorEvent *) = XSetErrorHandler(on_error);
    refused = 0;
    for (int i = 0; i < 4; i++)
        XGrabKey(display, key->code, key->state | locks[i], DefaultRootWindow(display), False, GrabModeAsync, GrabModeAsync);
    XSync(display, False);
    if (refused) {
        ungrab(key);
        XSync(display, False);
    }
    XSetErrorHandler(old);
    return !refused;
}

int RegisterHotKey(void *hwnd, int id, unsigned mods, unsigned vk)
{
    HotKey key = { (Window)hwnd, id, mods, vk,
        (mods & 1 ? Mod1Mask : 0) | (mods & 2 ? ControlMask : 0) | (mods & 4 ? ShiftMask : 0) | (mods & 8 ? Mod4Mask : 0) };
    KeySym sym = vk >= 'A' && vk <= 'Z' ? XK_a + vk - 'A' : vk >= '0' && vk <= '9' ? vk : NoSymbol;
    int ok = 1;
    pthread_t thread;
    pthread_mutex_lock(&lock);
    if (!display && (display = XOpenDisplay(NULL)))
        pthread_create(&thread, NULL, hotkey_loop, NULL);
    if (!display || sym == NoSymbol || count == 64 || !(key.code = XKeysymToKeycode(display, sym)))
        ok = 0;
    /* as on Windows, a combination is taken once in the whole process, whatever the window or id */
    for (int i = 0; ok && i < count; i++)
        ok = hotkeys[i].code != key.code || hotkeys[i].state != key.state;
    if (ok && (ok = grab(&key)))
        hotkeys[count++] = key;
    pthread_mutex_unlock(&lock);
    return ok;
}

int UnregisterHotKey(void *hwnd, int id)
{
    int found = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < count;) {
        if (hotkeys[i].hwnd == (Window)hwnd && hotkeys[i].id == id) {
            ungrab(&hotkeys[i]);
            hotkeys[i] = hotkeys[--count];
            found = 1;
        } else {
            i++;
        }
    }
    if (found)
        XSync(display, False);
    pthread_mutex_unlock(&lock);
    return found;
}

/* letters, digits (main row and keypad) and Escape; 0 for the rest */
static unsigned char virtual_key(Display *d, int code)
{
    KeySym sym = XkbKeycodeToKeysym(d, code, 0, 0), shifted = XkbKeycodeToKeysym(d, code, 0, 1);
    if (sym >= XK_a && sym <= XK_z)
        return 'A' + sym - XK_a;
    if (sym >= XK_0 && sym <= XK_9)
        return sym;
    if (shifted >= XK_KP_0 && shifted <= XK_KP_9)
        return 0x60 + shifted - XK_KP_0;
    return sym == XK_Escape ? 0x1B : 0;
}

static void on_record(XPointer closure, XRecordInterceptData *data)
{
    Hook *hook = (Hook *)closure;
    if (data->category == XRecordFromServer) {
        int up = (data->data[0] & 0x7F) == KeyRelease, code = data->data[1];
        KBDLLHOOKSTRUCT state = { hook->vk[code], code - 8, up ? LLKHF_UP : 0, data->server_time, 0 };
        hook->proc(0, up ? WM_KEYUP : WM_KEYDOWN, &state);
    }
    XRecordFreeData(data);
}

static void *record_loop(void *hook)
{
    XRecordEnableContext(((Hook *)hook)->data, ((Hook *)hook)->context, on_record, hook);
    ((Hook *)hook)->done = 1;
    return NULL;
}

void *SetWindowsHookEx(int type, HOOKPROC proc, void *module, unsigned thread)
{
    XRecordClientSpec clients = XRecordAllClients;
    XRecordRange *range;
    Hook *hook;
    if (type != WH_KEYBOARD_LL || !(hook = calloc(1, sizeof *hook)))
        return NULL;
    hook->proc = proc;
    hook->ctrl = XOpenDisplay(NULL);
    hook->data = XOpenDisplay(NULL);
    if (hook->ctrl && hook->data && (range = XRecordAllocRange())) {
        range->device_events.first = KeyPress;
        range->device_events.last = KeyRelease;
        hook->context = XRecordCreateContext(hook->ctrl, 0, &clients, 1, &range, 1);
        XFree(range);
        for (int code = 8; code < 256; code++)
            hook->vk[code] = virtual_key(hook->ctrl, code);
        XSync(hook->ctrl, False);
        if (hook->context && !pthread_create(&hook->thread, NULL, record_loop, hook))
            return hook;
    }
    if (hook->ctrl)
        XCloseDisplay(hook->ctrl);
    if (hook->data)
        XCloseDisplay(hook->data);
    free(hook);
    return NULL;
}

intptr_t CallNextHookEx(void *hook, int code, uintptr_t wparam, KBDLLHOOKSTRUCT *lparam)
{
    return 0;
}

int UnhookWindowsHookEx(void *handle)
{
    Hook *hook = handle;
    /* a disable that reaches the server before the thread's enable is lost: repeat it */
    while (!hook->done) {
        XRecordDisableContext(hook->ctrl, hook->context);
        XSync(hook->ctrl, False);
        usleep(10000);
    }
    pthread_join(hook->thread, NULL);
    XRecordFreeContext(hook->ctrl, hook->context);
    XCloseDisplay(hook->data);
    XCloseDisplay(hook->ctrl);
    free(hook);
    return 1;
}
