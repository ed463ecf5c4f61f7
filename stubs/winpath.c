/*
 * Stand-in for Windows path handling in native libraries, for running under Mono on Linux.
 * MONO_IOMAP=all makes Mono's own file calls treat a backslash as a folder separator, as
 * Windows does; loaded with LD_PRELOAD, this fopen does the same for native code that opens
 * files by name, such as libgdiplus when a picture is saved or loaded.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

static FILE *open_unix_path(const char *name, const char *path, const char *mode)
{
    FILE *(*real_fopen)(const char *, const char *) = (FILE *(*)(const char *, const char *))dlsym(RTLD_NEXT, name);
    char unix_path[4096];
    size_t i;

    if (!path || !strchr(path, '\\') || strlen(path) >= sizeof unix_path)
        return real_fopen(path, mode);
    for (i = 0; path[i]; i++)
        unix_path[i] = path[i] == '\\' ? '/' : path[i];
    unix_path[i] = '\0';
    return real_fopen(unix_path, mode);
}

FILE *fopen(const char *path, const char *mode)
{
    return open_unix_path("fopen", path, mode);
}

FILE *fopen64(const char *path, const char *mode)
{
    return open_unix_path("fopen64", path, mode);
}
