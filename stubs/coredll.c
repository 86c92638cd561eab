/* Stand-in for the phone's native API, coredll.dll, with only the functions that the code declares.
   It stands for the phone's shell and hardware, which are not rebuilt: each call appends one line,
   "coredll: <Function> <arguments>", to the file that COREDLL_LOG names (else to stderr), and succeeds. */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>

typedef struct { unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;
typedef struct { unsigned int cbSize; long hWnd; unsigned int uID, uFlags, uCallbackMessage; long hIcon; char szTip[64]; } NOTIFYICONDATA;
typedef struct { unsigned int LedNum; int OffOnBlink, TotalCycleTime, OnTime, OffTime, MetaCycleOn, MetaCycleOff; } NLED_SETTINGS_INFO;

static void logcall(const char *format, ...)
{
    const char *name = getenv("COREDLL_LOG");
    FILE *out = name ? fopen(name, "a") : NULL;
    va_list args;
    va_start(args, format);
    fputs("coredll: ", out ? out : stderr);
    vfprintf(out ? out : stderr, format, args);
    fputc('\n', out ? out : stderr);
    va_end(args);
    if (out) fclose(out);
}

static const char *text(const char *s) { return s ? s : "NULL"; }

long GetModuleHandle(const char *name) { logcall("GetModuleHandle %s", text(name)); return 1; }

long LoadIcon(long instance, const char *name) { logcall("LoadIcon %ld %s", instance, text(name)); return 1; }

int ShowWindow(long hwnd, int show) { logcall("ShowWindow %ld %d", hwnd, show); return 1; }

int Shell_NotifyIcon(int message, NOTIFYICONDATA *data)
{
    logcall("Shell_NotifyIcon %d %ld %u %u %u %ld", message, data->hWnd, data->uID, data->uFlags, data->uCallbackMessage, data->hIcon);
    return 1;
}

int CeRunAppAtTime(const char *app, SYSTEMTIME *t)
{
    logcall("CeRunAppAtTime %s %04u-%02u-%02u %02u:%02u", text(app), t->wYear, t->wMonth, t->wDay, t->wHour, t->wMinute);
    return 1;
}

/* Success of SetSystemPowerState is ERROR_SUCCESS. */
unsigned int SetSystemPowerState(const char *state, unsigned int flags, unsigned int options)
{
    logcall("SetSystemPowerState %s %u %u", text(state), flags, options);
    return 0;
}

int PlaySound(const char *sound, long module, unsigned int flags) { logcall("PlaySound %s %ld %u", text(sound), module, flags); return 1; }

int NLedSetDevice(int id, NLED_SETTINGS_INFO *info) { logcall("NLedSetDevice %d %u %d", id, info->LedNum, info->OffOnBlink); return 1; }
