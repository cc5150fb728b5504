/*
 * Stand-in for the Windows print spooler (winspool.Drv), built with gcc into libwinspool.Drv.so
 * beside the programs, where Mono finds it for DllImport("winspool.Drv").
 * A printer is a folder under $WINSPOOL_DIR; OpenPrinterA fails for an unknown one. Each document
 * (StartDocPrinterA .. EndDocPrinter) is written as a new file in that folder, named
 * <seconds>.<nanoseconds>-<pid>-<job>.prn so that files sort in printing order.
 * Only the ANSI entry points that RawPrinterHelper calls are here.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/stat.h>

typedef struct { char *pDocName; char *pOutputFile; char *pDatatype; } DOC_INFO_1A;
typedef struct { char dir[4096]; FILE *doc; } PRINTER;

static int job = 0;

int OpenPrinterA(const char *name, void **handle, void *defaults)
{
    const char *root = getenv("WINSPOOL_DIR");
    struct stat st;
    PRINTER *p;
    *handle = NULL;
    if (root == NULL || name == NULL || strchr(name, '/') != NULL)
        return 0;
    p = calloc(1, sizeof(PRINTER));
    snprintf(p->dir, sizeof(p->dir), "%s/%s", root, name);
    if (stat(p->dir, &st) != 0 || !S_ISDIR(st.st_mode)) {
        free(p);
        return 0;
    }
    *handle = p;
    return 1;
}

int StartDocPrinterA(void *handle, int level, DOC_INFO_1A *info)
{
    PRINTER *p = handle;
    char path[4400];
    struct timespec ts;
    if (p == NULL || p->doc != NULL)
        return 0;
    clock_gettime(CLOCK_REALTIME, &ts);
    snprintf(path, sizeof(path), "%s/%ld.%09ld-%d-%d.prn", p->dir, (long)ts.tv_sec, ts.tv_nsec, (int)getpid(), ++job);
    p->doc = fopen(path, "wbx");
    return p->doc ? job : 0;
}

int StartPagePrinter(void *handle) { return handle != NULL && ((PRINTER *)handle)->doc != NULL; }

int EndPagePrinter(void *handle) { return handle != NULL && ((PRINTER *)handle)->doc != NULL; }

int WritePrinter(void *handle, const void *bytes, int count, int *written)
{
    PRINTER *p = handle;
    *written = 0;
    if (p == NULL || p->doc == NULL || count < 0)
        return 0;
    *written = (int)fwrite(bytes, 1, (size_t)count, p->doc);
    return *written == count;
}

int EndDocPrinter(void *handle)
{
    PRINTER *p = handle;
    int ok;
    if (p == NULL || p->doc == NULL)
        return 0;
    ok = fclose(p->doc) == 0;
    p->doc = NULL;
    return ok;
}

int ClosePrinter(void *handle)
{
    PRINTER *p = handle;
    if (p == NULL)
        return 0;
    if (p->doc != NULL)
        fclose(p->doc);
    free(p);
    return 1;
}
