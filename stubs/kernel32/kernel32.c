/* Stand-in for CreateMutex from kernel32.dll, the Windows system library,
   which Mono does not provide. A named mutex becomes an exclusive lock on a
   file named after it in the temp folder, held until the process ends.
   Like Windows, a name that another holder already has still returns a handle
   and sets the last error (errno, which Mono reads for SetLastError) to
   ERROR_ALREADY_EXISTS (183); an unnamed mutex always succeeds. */
#include <errno.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/file.h>
#include <unistd.h>

#define ERROR_ALREADY_EXISTS 183

void *CreateMutex(void *lpMutexAttributes, int bInitialOwner, const char *lpName)
{
    char path[4096];
    const char *tmp = getenv("TMPDIR");
    int fd, i, n;
    (void)lpMutexAttributes;
    (void)bInitialOwner;
    if (lpName == NULL)
    {
        errno = 0;
        return (void *)1;
    }
    n = snprintf(path, sizeof(path), "%s/mutex-", tmp != NULL ? tmp : "/tmp");
    for (i = 0; lpName[i] != '\0' && n < (int)sizeof(path) - 1; i++)
    {
        path[n++] = (lpName[i] == '/' || lpName[i] == '\\') ? '_' : lpName[i];
    }
    path[n] = '\0';
    fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0)
    {
        return NULL;
    }
    if (flock(fd, LOCK_EX | LOCK_NB) != 0)
    {
        close(fd);
        errno = ERROR_ALREADY_EXISTS;
        return (void *)1;
    }
    errno = 0;
    return (void *)(long)(fd + 1);
}
