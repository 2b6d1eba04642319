/* Stand-in for winspool.drv: each printer is a folder under $PRINTER_SPOOL (default
   /tmp/printers). A raw print job becomes a file in its printer's folder, and a level-2
   SetPrinter renames the folder. A printer without a folder fails to open. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef struct { char *pDocName, *pOutputFile, *pDatatype; } DOC_INFO_1;

typedef struct {
    char *pServerName, *pPrinterName, *pShareName, *pPortName, *pDriverName, *pComment, *pLocation;
    void *pDevMode;
    char *pSepFile, *pPrintProcessor, *pDatatype, *pParameters;
    void *pSecurityDescriptor;
    uint32_t Attributes, Priority, DefaultPriority, StartTime, UntilTime, Status, cJobs, AveragePPM;
} PRINTER_INFO_2;

typedef struct { char name[256]; FILE *job; } Printer;

static int jobs = 0;

static void folder(char *path, size_t size, const char *name)
{
    const char *spool = getenv("PRINTER_SPOOL");
    snprintf(path, size, "%s/%s", spool && *spool ? spool : "/tmp/printers", name);
}

int OpenPrinterA(const char *name, Printer **handle, void *defaults)
{
    char path[4096];
    struct stat st;
    *handle = 0;
    if (name == 0 || strlen(name) >= sizeof((*handle)->name)) return 0;
    folder(path, sizeof path, name);
    if (stat(path, &st) != 0 || !S_ISDIR(st.st_mode)) return 0;
    *handle = calloc(1, sizeof(Printer));
    strcpy((*handle)->name, name);
    return 1;
}

int ClosePrinter(Printer *p)
{
    if (p == 0) return 0;
    if (p->job) fclose(p->job);
    free(p);
    return 1;
}

int StartDocPrinterA(Printer *p, int level, DOC_INFO_1 *info)
{
    char path[4096], file[4352];
    folder(path, sizeof path, p->name);
    snprintf(file, sizeof file, "%s/%ld-%d-%d.prn", path, (long)time(0), (int)getpid(), ++jobs);
    p->job = fopen(file, "wb");
    return p->job ? jobs : 0;
}

int StartPagePrinter(Printer *p) { return p->job != 0; }

int EndPagePrinter(Printer *p) { return p->job != 0; }

int WritePrinter(Printer *p, const void *bytes, int count, int *written)
{
    *written = p->job ? (int)fwrite(bytes, 1, count, p->job) : 0;
    return *written == count;
}

int EndDocPrinter(Printer *p)
{
    if (p->job == 0) return 0;
    fclose(p->job);
    p->job = 0;
    return 1;
}

int GetPrinterA(Printer *p, int level, unsigned char *buffer, int size, int *needed)
{
    PRINTER_INFO_2 *info = (PRINTER_INFO_2 *)buffer;
    *needed = sizeof(PRINTER_INFO_2) + strlen(p->name) + 1;
    if (level != 2 || buffer == 0 || size < *needed) return 0;
    memset(buffer, 0, *needed);
    info->pPrinterName = (char *)buffer + sizeof(PRINTER_INFO_2);
    strcpy(info->pPrinterName, p->name);
    return 1;
}

int SetPrinterA(Printer *p, int level, PRINTER_INFO_2 *info, int command)
{
    char from[4096], to[4096];
    if (level != 2 || info == 0 || info->pPrinterName == 0 || strlen(info->pPrinterName) >= sizeof p->name) return 0;
    folder(from, sizeof from, p->name);
    folder(to, sizeof to, info->pPrinterName);
    if (rename(from, to) != 0) return 0;
    strcpy(p->name, info->pPrinterName);
    return 1;
}
