/* Stands in for Windows' shell32 where the program runs under Mono: SHChangeNotify tells the
   Windows shell that file associations changed. There is no such shell here to tell, so it does
   nothing. Built as libshell32.so beside the assemblies that call it. */
void SHChangeNotify(int eventId, unsigned int flags, void *item1, void *item2)
{
}
