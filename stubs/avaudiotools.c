/*
 * Stand-in for the device SDK library (AvAudioTools.dll) and for user32's
 * RegisterDeviceNotification, built as libAvAudioTools.so with libuser32.so linked to it, so
 * that DeviceInterface and DeviceListener run unchanged under Mono and share one device state.
 * It is not the vendor's library: it keeps a headset, a dongle (base station) and the dongle's
 * CX audio interface in memory.
 *
 * Devices. Each of the headset and the dongle has a firmware-mode and a bootloader-mode USB id,
 * is plugged or not, runs in one of the two modes and holds a 32 KiB memory (the 24C256 part).
 * The firmware version is the little-endian 16-bit word at offset 8 of the image in memory; a
 * device reads it when it starts (init, plug, reset), so a written image shows after a reset.
 * The CX interface is there while the dongle runs its firmware; its version is the word at
 * offset 8 of the CX image. The dongle has a system id, the headset keeps the id of the dongle
 * it is paired with. Pair state: 6 while in pairing mode, 1 (connected) while the headset is
 * paired with the dongle and both run their firmware, else 0.
 *
 * Control file, named by the environment variable AVSTUB_DEVICES, one "key = value" a line
 * (# starts a comment); ids are VID:PID in hex:
 *   headset.fwid headset.blid headset.plugged headset.mode (fw or bl) headset.version
 *   headset.pairedto   dongle.fwid dongle.blid dongle.plugged dongle.mode dongle.version
 *   dongle.sysid   cx.id cx.present cx.version
 * initAVDLL reads it all (and fails without it); after that, each line that changes while the
 * program runs is applied, and a device that comes or goes is announced to every window given
 * to RegisterDeviceNotification as WM_DEVICECHANGE with a DEV_BROADCAST_DEVICEINTERFACE, sent
 * as the X ClientMessage that Mono's X11 driver turns into a window message.
 */
#define _GNU_SOURCE
#include <X11/Xlib.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>

#define MEMSIZE 32768
#define VEROFF 8
#define OK 0
#define FAIL (-1)
#define WM_DEVICECHANGE 0x0219
#define DBT_DEVICEARRIVAL 0x8000
#define DBT_DEVICEREMOVECOMPLETE 0x8004
#define MAXLINES 64

typedef struct {
    uint32_t fwid, blid;
    int plugged;             /* as the control file says */
    int present;             /* enumerated now: plugged and not restarting */
    int bl;                  /* in bootloader mode */
    unsigned gen;            /* bumped at each re-enumeration; old handles stop working */
    int version;             /* read from memory when the device starts */
    int pairing;
    uint64_t sysid, pairedto;
    unsigned char mem[MEMSIZE];
} device;

enum { HEADSET, DONGLE };
static device dev[2];
static uint32_t cxid;
static int cxconf, cxversion;
static volatile int progress, cxprogress;
static pthread_mutex_t lk = PTHREAD_MUTEX_INITIALIZER;
static char *ctlpath, *ctltext;
static char lastkey[MAXLINES][64], lastval[MAXLINES][64];
static int nlast;
static int quiet; /* while initAVDLL reads the devices that are there at the start */

/* ---- window messages ---- */
static pthread_mutex_t xlk = PTHREAD_MUTEX_INITIALIZER;
static Display *xdpy;
static Atom postatom;
static unsigned long windows[256];
static int nwindows;
static unsigned char *slots; /* below 2 GiB: X carries lParam as 32 bits */
static int nextslot;
static XErrorHandler prevhandler;

static int xerror(Display *d, XErrorEvent *e)
{
    /* a window that has gone since it registered */
    if (d == xdpy)
        return 0;
    return prevhandler ? prevhandler(d, e) : 0;
}

/* Called with lk held. */
static void announce(uint32_t id, int arrival)
{
    if (quiet)
        return;
    pthread_mutex_lock(&xlk);
    if (!xdpy && nwindows > 0 && (xdpy = XOpenDisplay(NULL)) != NULL) {
        postatom = XInternAtom(xdpy, "_SWF_PostMessageAtom", False);
        prevhandler = XSetErrorHandler(xerror);
    }
    for (uintptr_t hint = 0x10000000; !slots && hint < 0x70000000; hint += 0x1000000) {
        void *p = mmap((void *)hint, 256 * 512, PROT_READ | PROT_WRITE,
                       MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        if (p != MAP_FAILED)
            slots = p;
    }
    if (xdpy && slots) {
        for (int i = 0; i < nwindows; i++) {
            unsigned char *s = slots + 512 * (nextslot++ % 256);
            char name[128];
            int n = snprintf(name, sizeof name, "\\\\?\\USB#VID_%04X&PID_%04X#0001#{a5dcbf10-6530-11d2-901f-00c04fb951ed}",
                             id >> 16, id & 0xffff);
            int32_t head[3] = { 28 + 2 * (n + 1), 5, 0 }; /* dbcc_size, DBT_DEVTYP_DEVICEINTERFACE */
            memset(s, 0, 512);
            memcpy(s, head, sizeof head);
            for (int c = 0; c <= n; c++) {
                uint16_t w = (unsigned char)name[c];
                memcpy(s + 28 + 2 * c, &w, 2);
            }
            XEvent ev;
            memset(&ev, 0, sizeof ev);
            ev.xclient.type = ClientMessage;
            ev.xclient.window = windows[i];
            ev.xclient.message_type = postatom;
            ev.xclient.format = 32;
            ev.xclient.data.l[0] = windows[i];
            ev.xclient.data.l[1] = WM_DEVICECHANGE;
            ev.xclient.data.l[2] = arrival ? DBT_DEVICEARRIVAL : DBT_DEVICEREMOVECOMPLETE;
            ev.xclient.data.l[3] = (long)(uintptr_t)s;
            XSendEvent(xdpy, windows[i], False, NoEventMask, &ev);
        }
        XSync(xdpy, False);
    }
    pthread_mutex_unlock(&xlk);
}

void *RegisterDeviceNotification(void *window, void *filter, int flags)
{
    (void)filter;
    (void)flags;
    pthread_mutex_lock(&xlk);
    if (nwindows < 256)
        windows[nwindows++] = (unsigned long)(uintptr_t)window;
    pthread_mutex_unlock(&xlk);
    return window;
}

/* ---- devices ---- */
static int cxthere(void)
{
    return cxconf && dev[DONGLE].present && !dev[DONGLE].bl;
}

static uint32_t curid(device *d)
{
    return d->bl ? d->blid : d->fwid;
}

/* Called with lk held: the device's interfaces come or go. */
static void enumerate(device *d, int present)
{
    int cx = cxthere();
    if (d->present == present)
        return;
    d->present = present;
    d->gen++;
    if (present)
        d->version = d->mem[VEROFF] | d->mem[VEROFF + 1] << 8;
    announce(curid(d), present);
    if (cx != cxthere())
        announce(cxid, cxthere());
}

static void setmode(device *d, int bl)
{
    if (d->bl == bl)
        return;
    int present = d->present;
    enumerate(d, 0);
    d->bl = bl;
    enumerate(d, present);
}

static device *handle2dev(int handle)
{
    int i = (handle & 0xf) - 1;
    if (i < 0 || i > 1 || !dev[i].present || dev[i].gen != (unsigned)handle >> 4)
        return NULL;
    return &dev[i];
}

static uint32_t parseid(const char *v)
{
    unsigned vid = 0, pid = 0;
    sscanf(v, "%x:%x", &vid, &pid);
    return vid << 16 | pid;
}

/* Called with lk held. */
static void apply(const char *key, const char *val)
{
    device *d = strncmp(key, "headset.", 8) == 0 ? &dev[HEADSET] : strncmp(key, "dongle.", 7) == 0 ? &dev[DONGLE] : NULL;
    const char *k = strchr(key, '.') ? strchr(key, '.') + 1 : key;
    if (d && strcmp(k, "fwid") == 0)
        d->fwid = parseid(val);
    else if (d && strcmp(k, "blid") == 0)
        d->blid = parseid(val);
    else if (d && strcmp(k, "plugged") == 0)
        d->plugged = atoi(val), enumerate(d, d->plugged);
    else if (d && strcmp(k, "mode") == 0)
        setmode(d, strcmp(val, "bl") == 0);
    else if (d && strcmp(k, "version") == 0) {
        d->mem[VEROFF] = atoi(val) & 0xff;
        d->mem[VEROFF + 1] = atoi(val) >> 8;
        d->version = atoi(val);
    } else if (d && strcmp(k, "pairedto") == 0)
        d->pairedto = strtoull(val, NULL, 0);
    else if (d && strcmp(k, "sysid") == 0)
        d->sysid = strtoull(val, NULL, 0);
    else if (strcmp(key, "cx.id") == 0)
        cxid = parseid(val);
    else if (strcmp(key, "cx.version") == 0)
        cxversion = atoi(val);
    else if (strcmp(key, "cx.present") == 0) {
        int before = cxthere();
        cxconf = atoi(val);
        if (before != cxthere())
            announce(cxid, cxthere());
    }
}

/* Plain system calls, not stdio: the watcher runs on while the process exits. */
static char *readfile(const char *path, long *len)
{
    int fd = open(path, O_RDONLY);
    if (fd < 0)
        return NULL;
    long n = lseek(fd, 0, SEEK_END);
    char *buf = malloc(n + 1);
    n = pread(fd, buf, n, 0);
    close(fd);
    buf[n > 0 ? n : 0] = 0;
    if (len)
        *len = n > 0 ? n : 0;
    return buf;
}

/* Applies each line of the control file whose value differs from the last reading (all of
 * them when all is set). Called with lk held. */
static void applyfile(char *text, int all)
{
    char key[MAXLINES][64], val[MAXLINES][64];
    int n = 0;
    for (char *line = strtok(text, "\n"); line && n < MAXLINES; line = strtok(NULL, "\n")) {
        if (strchr(line, '#'))
            *strchr(line, '#') = 0;
        if (sscanf(line, " %63[^= ] = %63s", key[n], val[n]) == 2)
            n++;
    }
    for (int i = 0; i < n; i++) {
        int same = 0;
        for (int j = 0; j < nlast && !all; j++)
            same |= strcmp(key[i], lastkey[j]) == 0 && strcmp(val[i], lastval[j]) == 0;
        if (!same)
            apply(key[i], val[i]);
    }
    memcpy(lastkey, key, sizeof key);
    memcpy(lastval, val, sizeof val);
    nlast = n;
}

static void *watch(void *arg)
{
    (void)arg;
    for (;;) {
        usleep(50000);
        pthread_mutex_lock(&lk);
        char *text = readfile(ctlpath, NULL);
        if (text && (!ctltext || strcmp(text, ctltext) != 0)) {
            free(ctltext);
            ctltext = strdup(text);
            applyfile(text, 0);
        }
        free(text);
        pthread_mutex_unlock(&lk);
    }
    return NULL;
}

int initAVDLL(void)
{
    static pthread_t watcher;
    const char *path = getenv("AVSTUB_DEVICES");
    char *text = path ? readfile(path, NULL) : NULL;
    if (!text)
        return 0;
    pthread_mutex_lock(&lk);
    for (int i = 0; i < 2; i++) {
        memset(&dev[i].mem, 0, MEMSIZE);
        dev[i].plugged = dev[i].present = dev[i].bl = dev[i].pairing = 0;
        dev[i].gen++;
    }
    cxconf = 0;
    free(ctlpath);
    free(ctltext);
    ctlpath = strdup(path);
    ctltext = strdup(text);
    quiet = 1;
    applyfile(text, 1);
    quiet = 0;
    if (!watcher)
        pthread_create(&watcher, NULL, watch, NULL);
    pthread_mutex_unlock(&lk);
    free(text);
    return 1;
}

int OpenAVDEV(uint64_t id, int headset)
{
    device *d = &dev[headset ? HEADSET : DONGLE];
    pthread_mutex_lock(&lk);
    int handle = d->present && curid(d) == id ? (int)(d->gen << 4 | ((headset ? HEADSET : DONGLE) + 1)) : 0;
    pthread_mutex_unlock(&lk);
    return handle;
}

int IsExist(uint32_t vid, uint32_t pid)
{
    uint32_t id = vid << 16 | pid;
    pthread_mutex_lock(&lk);
    int there = (dev[HEADSET].present && curid(&dev[HEADSET]) == id) ||
                (dev[DONGLE].present && curid(&dev[DONGLE]) == id) || (cxthere() && cxid == id);
    pthread_mutex_unlock(&lk);
    return there;
}

int CloseHandle(int handle)
{
    (void)handle;
    return OK;
}

int FlashModeEnter(int handle)
{
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle);
    if (d)
        setmode(d, 1);
    pthread_mutex_unlock(&lk);
    return d ? OK : FAIL;
}

typedef struct {
    device *d;
    unsigned gen;
} restart;

static void *comeback(void *arg)
{
    restart *r = arg;
    usleep(300000);
    pthread_mutex_lock(&lk);
    if (r->d->gen == r->gen) {
        r->d->bl = 0;
        enumerate(r->d, r->d->plugged);
    }
    pthread_mutex_unlock(&lk);
    free(r);
    return NULL;
}

/* The device leaves and comes back a moment later, running the firmware in its memory. */
int ResetDevice(int handle)
{
    pthread_t t;
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle);
    if (d) {
        enumerate(d, 0);
        restart *r = malloc(sizeof *r);
        r->d = d;
        r->gen = d->gen;
        pthread_create(&t, NULL, comeback, r);
        pthread_detach(t);
    }
    pthread_mutex_unlock(&lk);
    return d ? OK : FAIL;
}

uint16_t GetFirmwareVer(int handle)
{
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle);
    uint16_t version = d ? d->version : 0xff;
    pthread_mutex_unlock(&lk);
    return version;
}

/* One 16-byte packet over USB takes about a millisecond. */
static int memio(int handle, uint32_t offset, int length, unsigned char *bytes, int write)
{
    usleep(1000);
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle);
    int ok = d && length >= 0 && offset + length <= MEMSIZE;
    if (ok && write)
        memcpy(d->mem + offset, bytes, length);
    else if (ok)
        memcpy(bytes, d->mem + offset, length);
    pthread_mutex_unlock(&lk);
    return ok ? OK : FAIL;
}

int ReadSerialMEM(int handle, uint16_t ramaddr, uint16_t internaladdr, uint32_t offset, int length, unsigned char *bytes)
{
    (void)ramaddr;
    (void)internaladdr;
    return memio(handle, offset, length, bytes, 0);
}

int WriteSerialMEM(int handle, uint16_t ramaddr, uint16_t internaladdr, uint32_t offset, int length, unsigned char *bytes)
{
    (void)ramaddr;
    (void)internaladdr;
    return memio(handle, offset, length, bytes, 1);
}

/* Writes the whole image in twenty steps over about a second. */
int ProgramWithFWData(int handle, int part, uint32_t length, const unsigned char *bytes)
{
    (void)part;
    if (length > MEMSIZE)
        return FAIL;
    progress = 0;
    for (int step = 0; step < 20; step++) {
        uint32_t from = length * step / 20, to = length * (step + 1) / 20;
        usleep(50000);
        pthread_mutex_lock(&lk);
        device *d = handle2dev(handle);
        if (d)
            memcpy(d->mem + from, bytes + from, to - from);
        pthread_mutex_unlock(&lk);
        if (!d)
            return FAIL;
        progress = 5 * (step + 1);
    }
    return OK;
}

int GetUpdateProgress(void)
{
    return progress;
}

uint16_t GetCXFirmwareVer(void)
{
    pthread_mutex_lock(&lk);
    uint16_t version = cxthere() ? cxversion : 0;
    pthread_mutex_unlock(&lk);
    return version;
}

int UpdateCXFW(const char *path)
{
    long len = 0;
    char *image = readfile(path, &len);
    int ok = image && len > VEROFF + 1;
    cxprogress = 0;
    for (int step = 0; ok && step < 20; step++) {
        usleep(50000);
        pthread_mutex_lock(&lk);
        ok = cxthere();
        pthread_mutex_unlock(&lk);
        cxprogress = 5 * (step + 1);
    }
    if (ok) {
        pthread_mutex_lock(&lk);
        cxversion = (unsigned char)image[VEROFF] | (unsigned char)image[VEROFF + 1] << 8;
        pthread_mutex_unlock(&lk);
    }
    free(image);
    return ok;
}

int GetCXFWupdateProgress(void)
{
    return cxprogress;
}

int GetDevMacState(int handle, int headset, unsigned char *state)
{
    (void)headset;
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle), *h = &dev[HEADSET], *g = &dev[DONGLE];
    if (d)
        *state = d->pairing ? 6 : h->pairedto == g->sysid && h->present && g->present && !h->bl && !g->bl;
    pthread_mutex_unlock(&lk);
    return d ? OK : FAIL;
}

/* Pairing mode; once both devices are in it the headset takes the dongle's id. */
int SendDevPairCmd(int handle)
{
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle);
    if (d)
        d->pairing = 1;
    if (dev[HEADSET].pairing && dev[DONGLE].pairing) {
        dev[HEADSET].pairedto = dev[DONGLE].sysid;
        dev[HEADSET].pairing = dev[DONGLE].pairing = 0;
    }
    pthread_mutex_unlock(&lk);
    return d ? OK : FAIL;
}

int CancelPair(int handle)
{
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle);
    if (d)
        d->pairing = 0;
    pthread_mutex_unlock(&lk);
    return d ? OK : FAIL;
}

int SendPowerCMD(int handle, int on)
{
    (void)on;
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle);
    pthread_mutex_unlock(&lk);
    return d ? OK : FAIL;
}

int GetSystemDevID(int handle, uint64_t *id)
{
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle);
    if (d)
        *id = d->sysid;
    pthread_mutex_unlock(&lk);
    return d ? OK : FAIL;
}

int GetSystemPaireArbDevID(int handle, uint64_t *id)
{
    pthread_mutex_lock(&lk);
    device *d = handle2dev(handle);
    if (d)
        *id = d->pairedto;
    pthread_mutex_unlock(&lk);
    return d ? OK : FAIL;
}
