/* Stand-in for wininet.dll: InternetGetConnectedState is true while a network interface other
   than loopback is up. */
#include <ifaddrs.h>
#include <net/if.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *lpdwFlags, int dwReserved)
{
    struct ifaddrs *list, *i;
    int connected = 0;
    if (getifaddrs(&list) == 0) {
        for (i = list; i != 0; i = i->ifa_next)
            if ((i->ifa_flags & IFF_UP) && !(i->ifa_flags & IFF_LOOPBACK))
                connected = 1;
        freeifaddrs(list);
    }
    *lpdwFlags = connected ? INTERNET_CONNECTION_LAN : 0;
    return connected;
}
