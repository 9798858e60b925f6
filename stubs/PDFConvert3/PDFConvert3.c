/* Stand-in for the maker's native PDF-to-Word engine PDFConvert3.dll (an ELF shared object under that
 * file name). Its one export, int DocConvert(const char *pdf, const char *word, const char *ext), runs
 * "mono PDFConvert3Helper.exe pdf word ext" from the folder this library was loaded from, waits, and
 * returns the helper's exit code: 0 on success, non-zero on any failure.
 * Build: gcc -shared -fPIC -o PDFConvert3.dll PDFConvert3.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <signal.h>
#include <spawn.h>
#include <stdio.h>
#include <string.h>
#include <sys/wait.h>

extern char **environ;

int DocConvert(const char *pdf, const char *word, const char *ext)
{
    Dl_info info;
    char helper[4096];
    const char *slash;
    char *argv[6];
    posix_spawnattr_t attr;
    sigset_t none, deflt;
    pid_t pid;
    int status, rc;

    if (pdf == NULL || word == NULL)
        return 2;
    /* The helper sits in the same folder as this library. */
    if (dladdr((void *)DocConvert, &info) == 0 || info.dli_fname == NULL)
        return 3;
    slash = strrchr(info.dli_fname, '/');
    if (slash == NULL)
        rc = snprintf(helper, sizeof helper, "PDFConvert3Helper.exe");
    else
        rc = snprintf(helper, sizeof helper, "%.*s/PDFConvert3Helper.exe",
                      (int)(slash - info.dli_fname), info.dli_fname);
    if (rc < 0 || (size_t)rc >= sizeof helper)
        return 3;

    argv[0] = "mono";
    argv[1] = helper;
    argv[2] = (char *)pdf;
    argv[3] = (char *)word;
    argv[4] = (char *)(ext != NULL ? ext : "");
    argv[5] = NULL;

    /* Start the helper with no blocked signals and default SIGPIPE, whatever the host set. */
    posix_spawnattr_init(&attr);
    sigemptyset(&none);
    sigemptyset(&deflt);
    sigaddset(&deflt, SIGPIPE);
    posix_spawnattr_setsigmask(&attr, &none);
    posix_spawnattr_setsigdefault(&attr, &deflt);
    posix_spawnattr_setflags(&attr, POSIX_SPAWN_SETSIGMASK | POSIX_SPAWN_SETSIGDEF);
    rc = posix_spawnp(&pid, "mono", NULL, &attr, argv, environ);
    posix_spawnattr_destroy(&attr);
    if (rc != 0)
        return 4;

    while (waitpid(pid, &status, 0) < 0) {
        if (errno != EINTR)
            return 5;
    }
    if (WIFEXITED(status))
        return WEXITSTATUS(status);
    return 6;
}
