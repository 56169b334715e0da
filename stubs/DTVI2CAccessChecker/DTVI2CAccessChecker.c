/* Stand-in for DTVI2CAccessChecker.dll, the native Windows library whose
   CheckDriverInstallStat(hwid) tells whether a device with that hardware id is
   attached and in what driver state. There are no such devices here: the
   attached devices are listed in the environment variable DTVI2C_HWIDS,
   separated by ';', each optionally followed by '=' and the state it reports
   (default 0, driver in place), e.g.
     DTVI2C_HWIDS='USB\VID_0F00&PID_0001;USB\VID_0F00&PID_0002=2'
   A hardware id not in the list answers 1 (not attached). */
#include <stdlib.h>
#include <string.h>

int CheckDriverInstallStat(const char *hwIDStr)
{
    const char *list = getenv("DTVI2C_HWIDS");
    size_t len;
    if (list == NULL || hwIDStr == NULL)
    {
        return 1;
    }
    len = strlen(hwIDStr);
    while (*list != '\0')
    {
        const char *end = strchr(list, ';');
        size_t itemLen = end != NULL ? (size_t)(end - list) : strlen(list);
        if (itemLen >= len && strncasecmp(list, hwIDStr, len) == 0
            && (itemLen == len || list[len] == '='))
        {
            return itemLen == len ? 0 : atoi(list + len + 1);
        }
        if (end == NULL)
        {
            break;
        }
        list = end + 1;
    }
    return 1;
}
