/* Stand-in for DriverInstall.dll, the native Windows library whose
   Setup_ScanForHardwareChangesEx asks Windows to rescan for new hardware.
   There is no hardware to scan here: it returns the value of the environment
   variable DRIVERINSTALL_SCAN_RESULT (default 1, success). */
#include <stdlib.h>

int Setup_ScanForHardwareChangesEx(int bWait)
{
    const char *result = getenv("DRIVERINSTALL_SCAN_RESULT");
    (void)bWait;
    return result != NULL ? atoi(result) : 1;
}
