/* Stands in for Windows' gdi32 where the program runs under Mono: DeleteObject frees a bitmap
   handle that Bitmap.GetHbitmap made. Under Mono that handle is a GDI+ image of libgdiplus,
   so it is disposed there. Built as libgdi32.so beside the assemblies that call it; their
   .dll.config maps gdi32.dll to it. */
#include <dlfcn.h>

int DeleteObject(void *handle)
{
    static int (*dispose)(void *);
    if (!dispose)
    {
        void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
        if (gdiplus)
            dispose = (int (*)(void *))dlsym(gdiplus, "GdipDisposeImage");
    }
    return dispose && dispose(handle) == 0;
}
