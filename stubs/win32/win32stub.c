/*
 * win32stub.c - a stand-in for the Windows user32/shell32 API that lets the code run under Mono.
 *
 * Mono has no user32.dll or shell32.dll, so every P/Invoke into them would throw
 * DllNotFoundException. This library exports the entry points the code imports, and the
 * <dllmap> lines in FileTree.dll.config, FileRestoreTree.dll.config and the client's app.config
 * route "user32.dll"/"shell32.dll" here. Mono's WinForms controls are managed and ignore the
 * messages sent to them, so SendMessage answers 0. Icon handles are blank images: in libgdiplus
 * an HICON is a GpBitmap*, so Icon.FromHandle, Clone and ToBitmap accept them.
 *
 * Built by win32stub.targets (gcc, through the normal dotnet build).
 */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- libgdiplus, found at run time (Mono has it loaded already) ---- */

typedef struct { uint32_t version; void *debug_cb; int no_thread; int no_codecs; } GdiplusStartupInput;
typedef int (*startup_fn)(uintptr_t *, const GdiplusStartupInput *, void *);
typedef int (*create_fn)(int, int, int, int, void *, void **);
typedef int (*dispose_fn)(void *);

#define PixelFormat32bppARGB 0x26200A
#define GdiplusNotInitialized 18

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static startup_fn gdip_startup;
static create_fn gdip_create;
static dispose_fn gdip_dispose;

static int load_gdiplus(void)
{
    void *lib;
    if (gdip_create)
        return 1;
    lib = dlopen("libgdiplus.so.0", RTLD_NOW);
    if (!lib)
        lib = dlopen("libgdiplus.so", RTLD_NOW);
    if (!lib)
        return 0;
    gdip_startup = (startup_fn)dlsym(lib, "GdiplusStartup");
    gdip_dispose = (dispose_fn)dlsym(lib, "GdipDisposeImage");
    gdip_create = (create_fn)dlsym(lib, "GdipCreateBitmapFromScan0");
    return gdip_create != NULL;
}

/* A blank (transparent) square icon handle, or NULL. */
static void *blank_icon(int size)
{
    void *bmp = NULL;
    int status;
    pthread_mutex_lock(&lock);
    if (load_gdiplus()) {
        status = gdip_create(size, size, 0, PixelFormat32bppARGB, NULL, &bmp);
        if (status == GdiplusNotInitialized && gdip_startup) {
            /* GDI+ not started yet by System.Drawing: start it once, as Windows would have. */
            GdiplusStartupInput in = { 1, NULL, 0, 0 };
            uintptr_t token;
            if (gdip_startup(&token, &in, NULL) == 0)
                status = gdip_create(size, size, 0, PixelFormat32bppARGB, NULL, &bmp);
        }
        if (status != 0)
            bmp = NULL;
    }
    pthread_mutex_unlock(&lock);
    return bmp;
}

/* ---- user32 ---- */

/* Registered message ids 0xC000..0xFFFF. The start slot is a hash of the name (case-insensitive,
 * as Win32 atoms are), so every process gets the same id for the same name; a clash with another
 * name inside this process moves on to the next free slot. */
#define MSG_FIRST 0xC000
#define MSG_COUNT 0x4000
static char *msg_names[MSG_COUNT];

static unsigned int register_message(const char *name)
{
    uint32_t h = 2166136261u;
    unsigned int i, slot;
    const unsigned char *p;
    if (!name || !*name)
        return 0;
    for (p = (const unsigned char *)name; *p; p++)
        h = (h ^ (unsigned char)(*p >= 'A' && *p <= 'Z' ? *p + 32 : *p)) * 16777619u;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MSG_COUNT; i++) {
        slot = (h + i) % MSG_COUNT;
        if (!msg_names[slot])
            msg_names[slot] = strdup(name);
        if (msg_names[slot] && strcasecmp(msg_names[slot], name) == 0)
            break;
    }
    pthread_mutex_unlock(&lock);
    return i < MSG_COUNT ? MSG_FIRST + slot : 0;
}

/* CharSet.Auto/Ansi under Mono on Linux: the name arrives as UTF-8. */
EXPORT unsigned int RegisterWindowMessage(const char *name) { return register_message(name); }
EXPORT unsigned int RegisterWindowMessageA(const char *name) { return register_message(name); }

/* CharSet.Unicode: UTF-16; non-ASCII characters become '?' (only equality of names matters). */
EXPORT unsigned int RegisterWindowMessageW(const uint16_t *name)
{
    char buf[256];
    size_t n = 0;
    if (!name)
        return 0;
    for (; name[n] && n < sizeof buf - 1; n++)
        buf[n] = name[n] < 128 ? (char)name[n] : '?';
    buf[n] = 0;
    return register_message(buf);
}

/* The messages the code sends (TVM_SETIMAGELIST, TVM_SETITEM, WM_NCLBUTTONDOWN) have no
 * receiver under Mono: its controls are managed. An int or ref-struct lParam is one pointer. */
EXPORT intptr_t SendMessage(void *hwnd, unsigned int msg, intptr_t wparam, intptr_t lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}
EXPORT intptr_t SendMessageA(void *h, unsigned int m, intptr_t w, intptr_t l) { return SendMessage(h, m, w, l); }
EXPORT intptr_t SendMessageW(void *h, unsigned int m, intptr_t w, intptr_t l) { return SendMessage(h, m, w, l); }

EXPORT int ReleaseCapture(void) { return 1; }

EXPORT int DestroyIcon(void *icon)
{
    if (!icon)
        return 0;
    pthread_mutex_lock(&lock);
    if (load_gdiplus() && gdip_dispose)
        gdip_dispose(icon);
    pthread_mutex_unlock(&lock);
    return 1;
}

/* ---- shell32 ---- */

#define SHGFI_ICON 0x100
#define SHGFI_SMALLICON 0x1

/* Only the first field of SHFILEINFO is written: the icon handle (small 16x16, large 32x32). */
EXPORT intptr_t SHGetFileInfo(const char *path, unsigned int attributes, void **info,
                              unsigned int info_size, unsigned int flags)
{
    (void)path; (void)attributes;
    if (!info || info_size < sizeof(void *))
        return 0;
    if (flags & SHGFI_ICON) {
        *info = blank_icon(flags & SHGFI_SMALLICON ? 16 : 32);
        return *info != NULL;
    }
    return 1;
}
EXPORT intptr_t SHGetFileInfoA(const char *p, unsigned int a, void **i, unsigned int s, unsigned int f) { return SHGetFileInfo(p, a, i, s, f); }

/* Every file holds one icon here. iconIndex -1 with no arrays asks for the count. Otherwise the
 * given arrays get nIcons blank handles each (large 32x32, small 16x16); returns how many. */
EXPORT unsigned int ExtractIconEx(const char *file, int index, void **large, void **small, unsigned int count)
{
    unsigned int i;
    (void)file;
    if (!large && !small)
        return index == -1 ? 1 : 0;
    for (i = 0; i < count; i++) {
        if (large)
            large[i] = blank_icon(32);
        if (small)
            small[i] = blank_icon(16);
    }
    return count;
}
EXPORT unsigned int ExtractIconExA(const char *f, int i, void **l, void **s, unsigned int c) { return ExtractIconEx(f, i, l, s, c); }
