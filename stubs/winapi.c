/*
 * Stands in for the Windows DLLs the client calls through DllImport (kernel32, user32, gdi32,
 * imm32, shell32, the maker's Encry.dll and rapi.dll); RealTalk.exe.config maps each of those
 * names to this one library (libwinapi.so). Strings arrive as UTF-8 (Mono's ANSI marshalling).
 * The INI functions read and write the file for real with the Win32 rules; GetLinkEncryCode is
 * the login hash (32-bit FNV-1a of the UTF-8 bytes), the same as stubs/chatserver.py computes;
 * window, input-method and Windows Mobile functions return a neutral value.
 */
#include <ctype.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* ---- kernel32: private profile (INI) files ---- */

/* The code joins paths with '\': turn them into '/' as MONO_IOMAP does for managed calls. */
static char *unix_path(const char *p)
{
    char *s = strdup(p), *c;
    for (c = s; *c; c++)
        if (*c == '\\') *c = '/';
    return s;
}

static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(n + 1);
    buf[fread(buf, 1, n, f)] = 0;
    fclose(f);
    return buf;
}

/* Bounds of the text between b and e with blanks trimmed. */
static void trim(const char **b, const char **e)
{
    while (*b < *e && isspace((unsigned char)**b)) (*b)++;
    while (*e > *b && isspace((unsigned char)(*e)[-1])) (*e)--;
}

/* Names are compared without case and without surrounding blanks on either side. */
static int same(const char *b, const char *e, const char *name)
{
    const char *nb = name, *ne = name + strlen(name);
    trim(&nb, &ne);
    return e - b == ne - nb && strncasecmp(b, nb, ne - nb) == 0;
}

/*
 * Reads the line at *pos and moves *pos past it (returns 0 at the end of the text). A section
 * line sets in_section to whether it names section; the line of key inside that section sets
 * vb..ve to the trimmed value. next is the start of the following line.
 */
typedef struct { const char *line, *next, *vb, *ve; int is_section, in_section; } ini_line;

static int next_line(const char **pos, const char *section, const char *key, ini_line *l)
{
    const char *p = *pos, *end, *b, *e;
    if (!*p) return 0;
    end = strchr(p, '\n');
    l->line = p;
    l->next = end ? end + 1 : p + strlen(p);
    *pos = l->next;
    b = p; e = end ? end : l->next;
    trim(&b, &e);
    l->is_section = 0; l->vb = l->ve = NULL;
    if (b < e && *b == '[') {
        const char *c = memchr(b, ']', e - b);
        const char *nb = b + 1, *ne = c ? c : e;
        trim(&nb, &ne);
        l->is_section = 1;
        l->in_section = same(nb, ne, section);
    } else if (l->in_section && key && b < e && *b != ';') {
        const char *eq = memchr(b, '=', e - b), *kb = b, *ke = eq ? eq : e;
        trim(&kb, &ke);
        if (eq && same(kb, ke, key)) {
            l->vb = eq + 1; l->ve = e;
            trim(&l->vb, &l->ve);
            return 1;
        }
    }
    return 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
    const char *vb = def ? def : "", *ve = vb + strlen(vb);
    char *path = unix_path(file), *text = section ? read_file(path) : NULL;
    const char *pos = text;
    ini_line l = {0};
    while (text && next_line(&pos, section, key, &l))
        if (l.vb) { vb = l.vb; ve = l.ve; break; }
    if (!l.vb) trim(&vb, &ve);
    else if (ve - vb >= 2 && (*vb == '"' || *vb == '\'') && ve[-1] == *vb) { vb++; ve--; }
    int n = 0;
    if (size > 0) {
        n = (int)(ve - vb) < size - 1 ? (int)(ve - vb) : size - 1;
        while (n > 0 && n < ve - vb && ((unsigned char)vb[n] & 0xC0) == 0x80) n--;  /* whole UTF-8 chars */
        memcpy(ret, vb, n);
        ret[n] = 0;
    }
    free(text);
    free(path);
    return n;
}

/* A null key deletes the section, a null value deletes the key; other lines are kept. */
int64_t WritePrivateProfileString(const char *section, const char *key, const char *val,
                                  const char *file)
{
    if (!section) return 0;
    char *path = unix_path(file), *text = read_file(path);
    if (!text) text = strdup("");
    const char *nl = strstr(text, "\r\n") || !*text ? "\r\n" : "\n";
    const char *pos = text, *cut_b = NULL, *cut_e = NULL, *after = NULL;
    int found_section = 0;
    ini_line l = {0};
    while (next_line(&pos, section, key, &l)) {
        if (l.is_section && l.in_section) {
            found_section = 1;
            if (!key) cut_b = l.line;
            after = l.next;
        } else if (l.is_section && !key && cut_b && !cut_e) {
            cut_e = l.line;
        } else if (l.in_section && !l.is_section) {
            const char *b = l.line, *e = l.next;
            trim(&b, &e);
            if (b < e) after = l.next;
            if (l.vb && !cut_b) { cut_b = l.line; cut_e = l.next; }
        }
    }
    if (cut_b && !cut_e) cut_e = pos;

    FILE *f = fopen(path, "wb");
    if (f) {
        if (cut_b) {                          /* replace or delete the key, or delete the section */
            fwrite(text, 1, cut_b - text, f);
            if (key && val) fprintf(f, "%s=%s%s", key, val, nl);
            fputs(cut_e, f);
        } else if (key && val && found_section) { /* add the key after the section's last line */
            fwrite(text, 1, after - text, f);
            if (after > text && after[-1] != '\n') fputs(nl, f);
            fprintf(f, "%s=%s%s", key, val, nl);
            fputs(after, f);
        } else {                              /* add the section at the end */
            fputs(text, f);
            if (key && val) {
                if (*text && text[strlen(text) - 1] != '\n') fputs(nl, f);
                fprintf(f, "[%s]%s%s=%s%s", section, nl, key, val, nl);
            }
        }
        fclose(f);
    }
    free(text);
    free(path);
    return f != NULL;
}

int SetProcessWorkingSetSize(void *process, int min, int max) { return 1; }

/* ---- Encry.dll: the login hash of challenge + password ---- */

int GetLinkEncryCode(const char *str)
{
    uint32_t h = 2166136261u;
    for (const unsigned char *p = (const unsigned char *)str; p && *p; p++)
        h = (h ^ *p) * 16777619u;
    return (int32_t)h;
}

/* ---- user32 and gdi32: Mono's windows are not Win32 windows ---- */

intptr_t SendMessage(void *hwnd, unsigned msg, intptr_t w, intptr_t l) { return 0; }
int GetWindowLong(void *hwnd, int index) { return 0; }
intptr_t SetWindowLong(void *hwnd, int index, int value) { return 0; }
int ShowScrollBar(void *hwnd, int bar, int show) { return 1; }
int ReleaseCapture(void) { return 1; }
int RegisterHotKey(void *hwnd, int id, unsigned mods, unsigned vk) { return 1; }
int UnregisterHotKey(void *hwnd, int id) { return 1; }
short GetKeyState(int key) { return 0; }              /* no key reads as down or toggled */
void *LoadCursorFromFile(const char *path) { return NULL; } /* Mono's Cursor takes a null handle */
int ShowWindow(void *hwnd, int cmd) { return 1; }
int SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, unsigned flags) { return 1; }
int SetWindowRgn(void *hwnd, void *rgn, int redraw) { return 1; }
void *CreateRoundRectRgn(int l, int t, int r, int b, int w, int h) { return (void *)1; }
int FlashWindow(void *hwnd, int invert) { return 0; }            /* a chat window taking a message unseen */
int DestroyCursor(void *cursor) { return 1; }                    /* LoadCursorFromFile gave no handle */

/* ---- imm32: no input method context ---- */

void *ImmGetContext(void *hwnd) { return NULL; }
int ImmGetOpenStatus(void *himc) { return 0; }
int ImmReleaseContext(void *hwnd, void *himc) { return 1; }
unsigned ImmGetVirtualKey(void *hwnd) { return 0; }

/* ---- shell32: a blank 32x32 icon for any file ---- */

/* Under Mono an HICON is a libgdiplus bitmap, so Icon.FromHandle takes one made there. */
typedef struct { void *hIcon; int iIcon; unsigned attributes; } shfileinfo_head;

intptr_t SHGetFileInfo(const char *path, unsigned attrs, shfileinfo_head *info, unsigned cb,
                       unsigned flags)
{
    void *gdip = dlopen("libgdiplus.so.0", RTLD_LAZY), *bmp = NULL, *icon = NULL;
    int (*from_scan0)(int, int, int, int, void *, void **) =
        gdip ? dlsym(gdip, "GdipCreateBitmapFromScan0") : NULL;
    int (*to_hicon)(void *, void **) = gdip ? dlsym(gdip, "GdipCreateHICONFromBitmap") : NULL;
    int (*dispose)(void *) = gdip ? dlsym(gdip, "GdipDisposeImage") : NULL;
    if (from_scan0 && to_hicon && dispose && from_scan0(32, 32, 0, 0x26200A /* 32bpp ARGB */, NULL, &bmp) == 0) {
        to_hicon(bmp, &icon);
        dispose(bmp);
    }
    memset(info, 0, cb);
    info->hIcon = icon;
    return icon != NULL;
}

/* user32's DestroyIcon frees the bitmap that SHGetFileInfo handed out. */
int DestroyIcon(void *icon)
{
    void *gdip = dlopen("libgdiplus.so.0", RTLD_LAZY);
    int (*dispose)(void *) = gdip ? dlsym(gdip, "GdipDisposeImage") : NULL;
    return icon && dispose && dispose(icon) == 0;
}

/* ---- rapi.dll: no Windows Mobile device is connected ---- */

int CeRapiUninit(void) { return 0; }
unsigned CeRapiGetError(void) { return 0; }
unsigned CeGetLastError(void) { return 1167; }       /* ERROR_DEVICE_NOT_CONNECTED */
intptr_t CeCreateFile(const void *name, unsigned access, int share, int sec, int disp, int attrs,
                      int tmpl) { return -1; }      /* INVALID_HANDLE_VALUE */
int CeCloseHandle(void *h) { return 0; }
int CeReadFile(void *h, void *buf, int n, int *read, int ov) { if (read) *read = 0; return 0; }
int CeWriteFile(void *h, const void *buf, int n, int *written, int ov) { if (written) *written = 0; return 0; }
int CeCreateDirectory(const void *path, unsigned sec) { return 0; }
int CeCopyFile(const void *from, const void *to, int fail) { return 0; }
int CeCreateProcess(const void *image, const void *cmd, void *a, void *b, int inherit, int flags,
                    void *env, void *dir, void *si, void *pi) { return 0; }
