/* Stand-in for the Windows system libraries kernel32.dll and user32.dll under Mono on Linux.
 * Only the calls the program makes: LoadLibrary/GetProcAddress/FreeLibrary (on dlopen/dlsym/dlclose),
 * GetWindowDC, ReleaseDC, FindWindow and SendMessage.
 * Build: gcc -shared -fPIC -o libwin32stub.so win32.c -ldl
 * Mapped by <dllmap dll="kernel32.dll"/"user32.dll" target="libwin32stub.so" os="!windows"/> in the app config. */
#include <dlfcn.h>
#include <stddef.h>

/* kernel32: the library handle is the dlopen handle; NULL on failure. */
void *LoadLibrary(const char *path)
{
    if (path == NULL)
        return NULL;
    return dlopen(path, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *module, const char *name)
{
    if (module == NULL || name == NULL)
        return NULL;
    return dlsym(module, name);
}

/* Returns non-zero (TRUE) on success, as the Windows call does. */
int FreeLibrary(void *module)
{
    if (module == NULL)
        return 0;
    return dlclose(module) == 0;
}

/* user32: there is no window device context; a zero DC makes the caller skip its border drawing. */
void *GetWindowDC(void *hwnd)
{
    (void)hwnd;
    return NULL;
}

int ReleaseDC(void *hwnd, void *hdc)
{
    (void)hwnd;
    (void)hdc;
    return 1;
}

/* No other window exists. */
int FindWindow(const char *className, const char *windowName)
{
    (void)className;
    (void)windowName;
    return 0;
}

/* No window receives the message. */
int SendMessage(int hwnd, int msg, int wParam, void *lParam)
{
    (void)hwnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
