/*
 * Probe_API_Library.c - a stand-in for the ultrasound probe's library Probe_API_Library.dll.
 *
 * The probe is a device and cannot be had here, so this library simulates one convex probe
 * (type 70, real id 0x46). It was written from what LibManager.cs declares and what its callers
 * (MainActivity2*.cs, PanelPreset.cs, PatientInfo.cs, RoiView.cs, UsLineView.cs, PWMeasureView.cs)
 * expect, and implements only the entry points they call. Events reach the callbacks given to
 * Initialize from the library's own thread; images are generated from the current parameters.
 * The probe's presets each set their own depth and gain when applied. The battery starts full
 * and runs down while scanning; it never charges.
 * No licence is ever granted: GetSoftwareLicenceAvailable answers false for every licence.
 */
#define _POSIX_C_SOURCE 200809L
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

/* Scan events and modes (Listner.cs). */
enum {
    ON_CONNECTION_SUCCESS = 401, ON_SCAN_STARTED = 402, ON_SCAN_STOPPED = 404,
    ON_NEW_RAW_IMAGE_READY = 405, ON_NEW_PW_READY = 406, ON_MODE_SWITCHED = 407,
    ON_DEPTH_SET = 411, ON_COLORANGLE_SET = 421, ON_PRESET_APPLY = 455, ON_UI_EVENT_DONE = 456
};
enum { MODE_B = 0, MODE_M = 1, MODE_C = 2, MODE_PW = 3, MODE_PD = 4 };

/* Structs mirroring Listner.cs field by field; a C# bool in a struct is a 4-byte BOOL. */
typedef struct {
    uint8_t *p_uchDisplayBuffer;
    int32_t DisplayBufferWidth, DisplayBufferHeight;
    uint8_t *p_uchBuf_Raw_B, *p_uchBuf_Raw_C;
    void *Motion_data[24];
    float *p_fiData, *p_fqData;
    int32_t nGatePWmode, nEnsemblePWmode;
    float fColorPrf;
    int32_t nConnection_Status, nScan_Status, nMode, nUI_Event_Done_ID;
    int32_t bFreqSet_Status, bDepthSet_Status, bColorPrfSet_Status, bColorSensitivitySet_Status;
    int32_t bColorNoiseSet_Status, bColorWallFilterSet_Status, bColorAngleSet_Status;
    int32_t bCompoundNumBmodeSet_Status, bBmodeTgcProbeSet_Status, bCmodeTgcProbeSet_Status;
    int32_t bCycleNumBmodeSet_Status, bCycleNumCmodeSet_Status, bCycleNumPWmodeSet_Status;
    int32_t bFreezeTimerSet_Status, bFrameRateBmodeSet_Status, bFrameRateCmodeSet_Status;
    int32_t bScanlineMmodeSet_Status, bScanlinePWmodeSet_Status, bDecimationPWSet_Status;
    int32_t bGatePWSet_Status, bEmsemblePWSet_Status, bScanlinesBmode_Status;
} ParamScanListener;

typedef struct {
    uint8_t uchButtonStatus, uchNewGSensor, uchOldGSensor;
    int32_t status;
} ParamInfoListener;

typedef struct {
    int32_t proProbeId;
    float pitch;
    int32_t element;
    double width, angle, r;
    float txFs, rxFs, shiftRxFreq, soundSpeed;
    int32_t zNum;
    float fMaxFlowSpeed, fColorPrfKHz, txFreq, rxFreq;
    int32_t isPhaseArray, isSupportBigAngel, isLinear, isConvex, isMicroConvex, isEndo;
    int32_t channelNum, BModeRxSparse, CModeRxSparse, MModeRxSparse, PWModeRxSparse;
    int32_t PersistenceType, TRIType, CPostProcType, WallFilterType, ImageType, DefaultAppID;
    int32_t BiopsyEnable;
} ProbeProperties;

_Static_assert(sizeof(void *) != 8 || sizeof(ParamScanListener) == 360, "ParamScanListener: 360 bytes on x64");
_Static_assert(sizeof(ParamInfoListener) == 8, "ParamInfoListener: 8 bytes");
_Static_assert(sizeof(ProbeProperties) == 152, "ProbeProperties: 152 bytes");

/* The scan and info callbacks: (IntPtr param, uint event id), as MainActivity2 declares them. */
typedef void (*ListenerCallback)(void *param, uint32_t event_id);

/* The simulated probe. */
#define PROBE_TYPE 70            /* convex: the "Abodomen" preset of applyLelDefaultSetting */
#define PROBE_REAL_ID 0x46       /* the plain variant of type 70 (neither 326 nor 32838) */
#define PROBE_NAME "Convex 3.5 MHz (simulated)"
#define PROBE_R_CM 5.0f          /* radius of curvature */
#define HALF_ANGLE 0.52f         /* half the field of view, radians */
#define ELEMENTS 128
#define SAMPLES 512
#define IMG_H 480                /* the image height is fixed; its width follows the depth */
#define LINE_H 512               /* rows of the M and PW images */
#define LINE_W 640               /* columns of the M and PW images */
#define COLS_PER_FRAME 4         /* PW columns added per frame; M adds one a B frame, the time base
                                    the code measures M strips in */
#define PW_RATE 25.0f            /* PW frames per second */
#define CINE_MAX 32
#define HEART 7.54f              /* heart beat, rad/s (72 per minute) */
#define MAX_PARAMS 512
#define MAX_ARRAY 256
#define MAX_PATIENTS 1024
#define PT_FIELDS 41

typedef struct { float depth, s, r, max_r, ox, oy; int w, h; } Geom;
typedef struct { uint8_t *buf; size_t cap; int w, h; } Frame;
typedef struct { int mode, id, has_value, n; float value; float *arr; } Param;
typedef struct { char *f[PT_FIELDS]; } Patient;
enum { CMD_CONNECT, CMD_START, CMD_STOP, CMD_MODE, CMD_PRESET, CMD_EVENT };
typedef struct { int cmd, a, b; } Cmd;

static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t cond;
static pthread_t worker_thread;
static int ready, worker_on, generation;
static void *sys_cb, *info_cb;   /* kept; the simulated probe has no button, G-sensor or system events */
static ListenerCallback scan_cb;
static ParamScanListener scan_param;   /* only touched by the worker thread */
static Cmd queue[64];
static int q_head, q_count;
static int connected, scanning, cur_mode, mirror, m_scanline = ELEMENTS / 2;
static int pw_baseline = 50, pw_reverse, pw_env_on;
static float pw_scanline = 0.5f, pw_depth = 0.5f, color_init = 0.5f, roi[4];
static int has_roi;
static float scanned;   /* seconds of frames sent, which run the battery down */
static struct timespec t0, next_frame;
static uint32_t frame_no;
static Param params[MAX_PARAMS];
static int n_params;
static Frame cine[CINE_MAX], blank;
static int cine_start, cine_count;
static uint8_t mbuf[LINE_W * LINE_H * 4], pwbuf[LINE_W * LINE_H * 4];
static Patient patients[MAX_PATIENTS];
static int n_patients;
static struct { int32_t adr, value; } regs[512];
static int n_regs;

static void lock(void) { pthread_mutex_lock(&mtx); }
static void unlock(void) { pthread_mutex_unlock(&mtx); }
static float clampf(float v, float lo, float hi) { return v < lo ? lo : v > hi ? hi : v; }

static struct timespec now_ts(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts;
}

static double seconds(const struct timespec *from, const struct timespec *to)
{
    return (double)(to->tv_sec - from->tv_sec) + (to->tv_nsec - from->tv_nsec) * 1e-9;
}

/* ---- Parameters, kept per (mode, id), with defaults for what the callers read first ---- */

static float default_value(int mode, int id)
{
    switch (id) {
    case 0: case 1: return 3.5f;              /* frequency, MHz (THI shows it doubled) */
    case 3: return 12.0f;                     /* depth, cm */
    case 4: return 1.0f;                      /* enhancement */
    case 5: return 60.0f;                     /* dynamic range */
    case 6: return 3.0f;                      /* gray map */
    case 7: return mode == MODE_B || mode == MODE_M ? 60.0f : 50.0f;   /* gain */
    case 9: return mode == MODE_M ? 2.0f : mode == MODE_PW ? 4.0f : 2.5f; /* PRF, kHz */
    case 12: return 15.0f;                    /* B-mode frame rate: 8, 12 or 15 */
    case 14: return 2.0f;                     /* persistence */
    case 16: return 50.0f;                    /* colour gain */
    case 17: return 8.0f;                     /* colour threshold */
    case 20: return 128.0f;                   /* scan lines */
    case 21: case 31: return 2.0f;            /* method: Focus; 4 is THI */
    case 22: return 50.0f;                    /* voltage */
    case 25: return mode == MODE_PW ? 50.0f : 100.0f;   /* wall filter, Hz */
    case 26: return 4.0f;                     /* PW gate, a 1-based step */
    case 29: return 1.54f;                    /* speed of sound, mm/us */
    case 45: return 50.0f;                    /* multi focus point, % */
    case 203: return 600.0f;                  /* freeze timer, s */
    default: return 0.0f;                     /* 209 among them: 0 lets a preset apply */
    }
}

#define LIST(a) (*out = (a), (int)(sizeof(a) / sizeof((a)[0])))
static int default_list(int mode, int id, const float **out)
{
    static const float freq[] = { 2.0f, 2.5f, 3.0f, 3.5f, 4.0f, 5.0f }, thi[] = { 2.5f, 3.0f, 3.5f, 4.0f };
    static const float depth[] = { 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30 };
    static const float enhance[] = { 0, 1, 2, 3 }, gray[] = { 0, 1, 2, 3, 4, 5, 6, 7 };
    static const float prf_m[] = { 1, 2, 3, 4 }, prf_pw[] = { 1, 2, 3, 4, 5, 6, 8, 10 };
    static const float prf_c[] = { 0.5f, 1.0f, 1.5f, 2.0f, 2.5f, 3.0f, 3.5f, 4.0f, 5.0f };
    static const float persistence[] = { 0, 1, 2, 3, 4 }, steer[] = { -15, 0, 15 };
    static const float color_gain[] = { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
    static const float steps16[] = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
    static const float lines[] = { 128, 256, 384 }, voltage[] = { 30, 50 };
    static const float wall_c[] = { 50, 100, 150, 200, 300, 400 }, wall_pw[] = { 25, 50, 75, 100, 150, 200 };
    static const float focus_point[] = { 20, 30, 40, 50, 60, 70, 80 };
    static const float freeze[] = { 0, 30, 60, 120, 180, 300, 600 };
    static const float features[32] = { 1, 1, 1, 1, 1 };   /* B, M, C, PW, PD; no DICOM (31) */

    switch (id) {
    case 0: return LIST(freq);
    case 1: return LIST(thi);
    case 3: return LIST(depth);
    case 4: return LIST(enhance);
    case 6: return LIST(gray);
    case 9: return mode == MODE_M ? LIST(prf_m) : mode == MODE_PW ? LIST(prf_pw) : LIST(prf_c);
    case 14: return LIST(persistence);
    case 15: return LIST(steer);
    case 16: return LIST(color_gain);
    case 17: case 26: return LIST(steps16);   /* colour threshold; PW gate steps */
    case 20: return LIST(lines);
    case 22: return LIST(voltage);
    case 25: return mode == MODE_PW ? LIST(wall_pw) : LIST(wall_c);
    case 45: return LIST(focus_point);
    case 203: return LIST(freeze);
    case 207: return LIST(features);
    default: *out = NULL; return 0;
    }
}

/* The smallest buffer a caller passes for an id: the capacity itself is not passed. */
static int list_capacity(int id)
{
    switch (id) {
    case 0: case 1: case 16: case 17: case 203: return 20;
    case 3: return 100;
    case 20: return 3;
    case 22: return 2;
    case 26: return 255;
    case 207: return 32;
    default: return MAX_ARRAY;
    }
}

static Param *param_slot(int mode, int id, int create)   /* lock held, as below */
{
    for (int i = 0; i < n_params; i++)
        if (params[i].mode == mode && params[i].id == id)
            return &params[i];
    if (!create || n_params == MAX_PARAMS)
        return NULL;
    params[n_params] = (Param){ .mode = mode, .id = id };
    return &params[n_params++];
}

static float pget(int mode, int id)
{
    Param *p = param_slot(mode, id, 0);
    return p && p->has_value ? p->value : default_value(mode, id);
}

static void pset(int mode, int id, float v)
{
    Param *p = param_slot(mode, id, 1);
    if (p) {
        p->value = v;
        p->has_value = 1;
    }
}

/* The probe's presets as GetPresetOptions lists them (partId, probeId, settingId, title, icon
 * file), the default of applyLelDefaultSetting first, and the depth (cm) and B gain each sets. */
#define PRESETS 4
static const char *const preset_rows[PRESETS * 5] = {
    "4600", "70", "46100", "Abodomen", "",
    "4601", "70", "46101", "OB", "",
    "4602", "70", "46102", "Kidney", "",
    "4603", "70", "46103", "Bladder Meas.", "",
};
static const float preset_values[PRESETS][2] = { { 12, 60 }, { 16, 55 }, { 14, 68 }, { 12, 50 } };

/* ---- Geometry: a convex fan of fixed height whose width follows the depth ---- */

static Geom geom_for(float depth)
{
    Geom g;
    g.depth = clampf(depth, 2.0f, 30.0f);
    g.h = IMG_H;
    g.s = IMG_H / (PROBE_R_CM + g.depth - PROBE_R_CM * cosf(HALF_ANGLE));   /* px per cm */
    g.r = PROBE_R_CM * g.s;
    g.max_r = (PROBE_R_CM + g.depth) * g.s;
    g.w = ((int)ceilf(2.0f * g.max_r * sinf(HALF_ANGLE)) + 3) & ~3;
    g.ox = g.w * 0.5f;
    g.oy = -g.r * cosf(HALF_ANGLE);   /* the origin lies above the image */
    return g;
}

static Geom cur_geom(void) { return geom_for(pget(MODE_B, 3)); }
static float fps_b(void) { return clampf(pget(MODE_B, 12), 1.0f, 60.0f); }
static float fps_c(void) { return fminf(fps_b(), 10.0f); }
static float frame_rate(void)
{
    return cur_mode == MODE_PW ? PW_RATE : cur_mode == MODE_C || cur_mode == MODE_PD ? fps_c() : fps_b();
}

static float max_speed(int mode)   /* Nyquist velocity in cm/s: c * PRF / (4 f0) */
{
    return 38.5f * pget(mode, 9) / fmaxf(pget(mode, 0), 0.5f);
}

/* ---- Simulated tissue ---- */

static float rnd2(int a, int b)   /* a hash of two integers, in [0, 1) */
{
    uint32_t h = (uint32_t)a * 0x9E3779B1u ^ ((uint32_t)b + 0x7F4A7C15u) * 0x85EBCA77u;
    h ^= h >> 15; h *= 0x2C1B3C6Du; h ^= h >> 12; h *= 0x297A2D39u; h ^= h >> 15;
    return (h >> 8) * (1.0f / 16777216.0f);
}

typedef struct { float breathe, wall, pulse; } Motion;

static Motion motion_at(float t)
{
    float beat = fmaxf(0.0f, sinf(t * HEART));
    return (Motion){ 0.08f * sinf(t * 1.6f), 4.2f + 0.5f * sinf(t * HEART), 0.3f + 0.7f * beat * beat };
}

/* Distance, in vessel radii, from the axis of a vessel crossing the image at about 6 cm. */
static float vessel(float d, float x) { return fabsf(d - 6.0f - 0.03f * x * x) / 0.45f; }

/* Echo strength at depth d (cm below the skin) and lateral position x (cm off the centre). */
static float tissue(float d, float x, const Motion *m)
{
    float dd = d + m->breathe, cx = x - 1.0f, cy = dd - 9.0f;
    float v = 0.35f + 0.65f * rnd2((int)floorf(dd * 40.0f), (int)floorf(x * 25.0f) + 100000);
    v *= v;                                                       /* speckle */
    if (fabsf(dd - 1.2f - 0.04f * x * x) < 0.12f)
        v += 0.9f;                                                /* fascia */
    if (fabsf(dd - m->wall - 0.05f * x * x) < 0.2f)
        v += 0.8f;                                                /* a wall moving with the beat */
    if (cx * cx + cy * cy < 1.4f || vessel(dd, x) < 1.0f)
        v *= 0.06f;                                               /* a cyst, the vessel lumen */
    return v / (1.0f + 0.05f * d);                                /* attenuation */
}

static uint8_t to_gray(float v, float gain)
{
    float g = v * powf(10.0f, (gain - 50.0f) / 40.0f) * 1.6f;
    return (uint8_t)(255.0f * g / (1.0f + g));
}

/* Pixels are 32-bit B, G, R, A with alpha 0xFF. */
static void put(uint8_t *p, int r, int g, int b) { p[0] = (uint8_t)b; p[1] = (uint8_t)g; p[2] = (uint8_t)r; p[3] = 0xFF; }

/* PW spectral envelope of the simulated artery, cm/s. */
static float pw_envelope(float t, float vmax)
{
    float ph = fmodf(t * HEART / 6.2832f, 1.0f), psv = 0.75f * vmax, edv = 0.22f * vmax;
    if (ph < 0.12f)
        return edv + (psv - edv) * sinf(ph / 0.12f * 1.5708f);
    if (ph < 0.40f)
        return edv + (psv - edv) * expf(-(ph - 0.12f) * 12.0f);
    return edv * (1.0f - 0.3f * (ph - 0.40f));
}

static float pw_mean(float vmax)   /* time average over one beat */
{
    float sum = 0.0f;
    for (int i = 0; i < 100; i++)
        sum += pw_envelope(6.2832f / HEART * i / 100.0f, vmax);
    return sum / 100.0f;
}

/* ---- Image generation, on the worker thread ---- */

typedef struct {
    Geom g;
    int mode, mirror, m_line, reverse, env_on, baseline;
    float gain, color_gain, vmax, t, roi[4];
    uint32_t frame;
} Snap;

static Snap snapshot(void)   /* lock held */
{
    struct timespec n = now_ts();
    Geom g = cur_geom();
    Snap s = { g, cur_mode, mirror, m_scanline, pw_reverse, pw_env_on, pw_baseline,
               pget(cur_mode, 7), pget(cur_mode, 16), max_speed(MODE_PW), (float)seconds(&t0, &n),
               { roi[0], roi[1], roi[2], roi[3] }, frame_no++ };
    if (!has_roi) {   /* the middle of the fan until RoiView sets a colour box */
        s.roi[0] = g.r + 0.25f * (g.max_r - g.r);
        s.roi[1] = g.r + 0.60f * (g.max_r - g.r);
        s.roi[2] = -HALF_ANGLE / 2;
        s.roi[3] = HALF_ANGLE / 2;
    }
    return s;
}

static void render_b(uint8_t *buf, const Snap *s)
{
    const Geom *g = &s->g;
    Motion m = motion_at(s->t);
    float tan_half = tanf(HALF_ANGLE);
    int colour = s->mode == MODE_C || s->mode == MODE_PD;
    for (int y = 0; y < g->h; y++) {
        float dy = y + 0.5f - g->oy;
        for (int x = 0; x < g->w; x++) {
            uint8_t *p = buf + 4 * ((size_t)y * g->w + x);
            float dx = x + 0.5f - g->ox, r = sqrtf(dx * dx + dy * dy);
            if (r < g->r || r > g->max_r || fabsf(dx) > dy * tan_half) {
                put(p, 0, 0, 0);
                continue;
            }
            float tx = s->mirror ? -dx : dx, d = r / g->s - PROBE_R_CM, lat = tx / g->s;
            float v = tissue(d, lat, &m) * (0.85f + 0.3f * rnd2((int)s->frame, y * 4096 + x));
            uint8_t gray = to_gray(v, s->gain);
            put(p, gray, gray, gray);
            if (!colour || r < s->roi[0] || r > s->roi[1])
                continue;
            float th = atan2f(dx, dy), q = vessel(d + m.breathe, lat);
            if (th < s->roi[2] || th > s->roi[3] || q >= 1.0f)
                continue;
            float a = clampf(m.pulse * (1.0f - q * q) * s->color_gain / 50.0f, 0.0f, 1.0f);
            if (s->mode == MODE_PD)
                put(p, (int)(120 + 135 * a), (int)(40 + 170 * a), 0);
            else if (tx > 0)   /* the flow comes towards the probe on one side, leaves on the other */
                put(p, (int)(90 + 165 * a), (int)(30 * a), 0);
            else
                put(p, 0, (int)(30 * a), (int)(90 + 165 * a));
        }
    }
}

static void scroll_left(uint8_t *buf, int cols)
{
    for (int y = 0; y < LINE_H; y++) {
        uint8_t *row = buf + (size_t)y * LINE_W * 4;
        memmove(row, row + cols * 4, (LINE_W - cols) * 4);
    }
}

static void m_columns(const Snap *s)   /* lock held */
{
    float th = (2.0f * s->m_line / (ELEMENTS - 1) - 1.0f) * HALF_ANGLE;
    Motion m = motion_at(s->t);
    scroll_left(mbuf, 1);
    for (int y = 0; y < LINE_H; y++) {
        float d = s->g.depth * y / LINE_H;
        uint8_t gray = to_gray(tissue(d, (PROBE_R_CM + d) * sinf(th), &m), s->gain);
        put(mbuf + 4 * ((size_t)y * LINE_W + LINE_W - 1), gray, gray, gray);
    }
}

static void pw_columns(const Snap *s)   /* lock held */
{
    float dt = 1.0f / PW_RATE, scale = s->vmax / (LINE_H / 2), sign = s->reverse ? -1.0f : 1.0f;
    int base = (int)((LINE_H - 1) * (1.0f - s->baseline / 100.0f));   /* the zero-velocity row */
    scroll_left(pwbuf, COLS_PER_FRAME);
    for (int c = 0; c < COLS_PER_FRAME; c++) {
        int x = LINE_W - COLS_PER_FRAME + c;
        float env = pw_envelope(s->t - dt + dt * (c + 1) / COLS_PER_FRAME, s->vmax);
        int env_row = base - (int)(sign * env / scale);
        for (int y = 0; y < LINE_H; y++) {
            uint8_t *p = pwbuf + 4 * ((size_t)y * LINE_W + x);
            float v = (base - y) * scale * sign;
            float a = v > 0 && v <= env ? 0.3f + 0.7f * rnd2((int)s->frame * 8 + c, y) : 0.04f * rnd2(x, y);
            uint8_t gray = y == base ? 140 : to_gray(a, s->gain);
            if (s->env_on && y == env_row)
                put(p, 255, 255, 0);
            else
                put(p, gray, gray, gray);
        }
    }
}

static void clear_lines(void)   /* lock held: black, opaque M and PW images */
{
    for (size_t i = 0; i < sizeof(mbuf); i += 4) {
        put(mbuf + i, 0, 0, 0);
        put(pwbuf + i, 0, 0, 0);
    }
}

static int ensure(Frame *f, int w, int h)   /* lock held; grows the buffer when needed */
{
    size_t need = (size_t)w * h * 4;
    if (f->cap < need) {
        uint8_t *b = realloc(f->buf, need);
        if (!b)
            return 0;
        f->buf = b;
        f->cap = need;
    }
    f->w = w;
    f->h = h;
    return 1;
}

/* ---- The worker thread: it delivers every event and sends the frames ---- */

static void emit(uint32_t event, int ui_id)
{
    lock();
    ListenerCallback cb = scan_cb;
    scan_param.nConnection_Status = connected ? 0 : 400;
    scan_param.nScan_Status = scanning ? ON_SCAN_STARTED : 1;
    scan_param.nMode = cur_mode;
    scan_param.nGatePWmode = (int32_t)pget(MODE_PW, 26);
    scan_param.nEnsemblePWmode = 16;
    scan_param.fColorPrf = pget(MODE_C, 9);
    scan_param.nUI_Event_Done_ID = ui_id;
    unlock();
    if (cb)
        cb(&scan_param, event);
}

static void produce_frame(void)
{
    lock();
    Snap s = snapshot();
    if (s.mode == MODE_PW) {   /* PW without duplex: only the spectrum moves */
        pw_columns(&s);
        unlock();
        emit(ON_NEW_PW_READY, 0);
        return;
    }
    Frame *f = &cine[(cine_start + cine_count) % CINE_MAX];   /* the oldest one when full */
    int ok = ensure(f, s.g.w, s.g.h);
    if (ok && s.mode == MODE_M)
        m_columns(&s);
    unlock();
    if (!ok)
        return;
    render_b(f->buf, &s);
    lock();
    if (cine_count == CINE_MAX)
        cine_start = (cine_start + 1) % CINE_MAX;
    else
        cine_count++;
    unlock();
    scan_param.p_uchDisplayBuffer = scan_param.p_uchBuf_Raw_B = f->buf;
    scan_param.DisplayBufferWidth = f->w;
    scan_param.DisplayBufferHeight = f->h;
    emit(ON_NEW_RAW_IMAGE_READY, 0);
}

static void handle(const Cmd *c)
{
    static const uint32_t answer[] = { ON_CONNECTION_SUCCESS, ON_SCAN_STARTED, ON_SCAN_STOPPED,
                                       ON_MODE_SWITCHED, ON_PRESET_APPLY };
    lock();
    switch (c->cmd) {
    case CMD_CONNECT:   /* a probe starts in B mode */
        connected = 1;
        cur_mode = MODE_B;
        break;
    case CMD_START:
        scanning = 1;
        cine_count = cine_start = 0;
        next_frame = now_ts();
        break;
    case CMD_STOP:
        scanning = 0;
        break;
    case CMD_MODE:
        cur_mode = c->a;
        clear_lines();
        break;
    case CMD_PRESET: {   /* a preset puts the imaging parameters back to their defaults, then sets its own */
        int j = 0;
        for (int i = 0; i < n_params; i++) {
            if (params[i].mode >= MODE_B && params[i].mode <= MODE_PD && params[i].id < 200)
                free(params[i].arr);
            else
                params[j++] = params[i];
        }
        n_params = j;
        has_roi = 0;
        for (int i = 0; i < PRESETS; i++)
            if (atoi(preset_rows[5 * i + 2]) == c->a) {
                pset(MODE_B, 3, preset_values[i][0]);
                pset(MODE_B, 7, preset_values[i][1]);
            }
        break;
    }
    }
    unlock();
    if (c->cmd == CMD_EVENT)
        emit((uint32_t)c->a, c->b);
    else
        emit(answer[c->cmd], 0);
}

static void *worker(void *arg)
{
    int gen = (int)(intptr_t)arg;
    lock();
    while (generation == gen) {
        struct timespec n = now_ts();
        if (q_count) {
            Cmd c = queue[q_head];
            q_head = (q_head + 1) % 64;
            q_count--;
            unlock();
            handle(&c);
            lock();
        } else if (!scanning) {
            pthread_cond_wait(&cond, &mtx);
        } else if (seconds(&next_frame, &n) < 0) {
            pthread_cond_timedwait(&cond, &mtx, &next_frame);
        } else {
            scanned += 1.0f / frame_rate();
            next_frame.tv_nsec += (long)(1e9f / frame_rate());
            next_frame.tv_sec += next_frame.tv_nsec / 1000000000L;
            next_frame.tv_nsec %= 1000000000L;
            if (seconds(&next_frame, &n) > 0.5)   /* far behind: start afresh */
                next_frame = n;
            unlock();
            produce_frame();
            lock();
        }
    }
    unlock();
    return NULL;
}

static void start_worker(void)   /* lock held */
{
    if (!ready) {
        pthread_condattr_t ca;
        pthread_condattr_init(&ca);
        pthread_condattr_setclock(&ca, CLOCK_MONOTONIC);
        pthread_cond_init(&cond, &ca);
        pthread_condattr_destroy(&ca);
        t0 = now_ts();
        clear_lines();
        ready = 1;
    }
    if (worker_on)
        return;
    q_count = 0;
    if (pthread_create(&worker_thread, NULL, worker, (void *)(intptr_t)++generation) == 0)
        worker_on = 1;
}

static void post(int cmd, int a, int b)   /* dropped when no session runs */
{
    lock();
    if (worker_on && q_count < 64) {
        queue[(q_head + q_count++) % 64] = (Cmd){ cmd, a, b };
        pthread_cond_signal(&cond);
    }
    unlock();
}

/* ---- Session and scan ---- */

void Initialize(const char *dir, const char *user_dir, void *sys, void *info, void *scan)
{
    (void)dir;
    (void)user_dir;
    lock();
    sys_cb = sys;
    info_cb = info;
    memcpy(&scan_cb, &scan, sizeof(scan_cb));   /* an object pointer to a function pointer */
    start_worker();
    unlock();
}

int32_t Connect(const char *ip, const char *port1, const char *port2, int32_t fd, uint8_t usage,
                int32_t product_test, int32_t probe_type, int32_t channel, int32_t channel_5g,
                const char *ssid, int32_t gateway)
{
    (void)ip; (void)port1; (void)port2; (void)fd; (void)usage; (void)product_test;
    (void)probe_type; (void)channel; (void)channel_5g; (void)ssid; (void)gateway;
    lock();
    start_worker();
    unlock();
    post(CMD_CONNECT, 0, 0);
    return 0;
}

void StartScan(void) { post(CMD_START, 0, 0); }
void StopScan(void) { post(CMD_STOP, 0, 0); }
void SwitchToBMode(void) { post(CMD_MODE, MODE_B, 0); }
void SwitchToMMode(void) { post(CMD_MODE, MODE_M, 0); }
void SwitchToCMode(void) { post(CMD_MODE, MODE_C, 0); }
void SwitchToPDMode(void) { post(CMD_MODE, MODE_PD, 0); }
void SwitchToPWMode(int32_t duplex) { (void)duplex; post(CMD_MODE, MODE_PW, 0); }

/* Ends the session; a second call does nothing, and getters and records stay usable. */
void Termination(void)
{
    lock();
    int join = worker_on;
    pthread_t th = worker_thread;
    worker_on = connected = scanning = q_count = 0;
    generation++;
    if (ready)
        pthread_cond_broadcast(&cond);
    unlock();
    if (join && pthread_equal(th, pthread_self()))
        pthread_detach(th);   /* called from a callback: the worker ends when it returns */
    else if (join)
        pthread_join(th, NULL);
}

void *GetSettingParamsById(int32_t id, int32_t *len)
{
    static float settings[100];
    (void)id;
    if (len)
        *len = 0;
    return settings;
}

int32_t applyParamsOfModes(int32_t mode, int32_t set_id, float *buf)
{
    (void)mode; (void)buf;
    post(CMD_PRESET, set_id, 0);
    return 1;
}

/* The preset table, kept in static storage: rows of five strings, as listed above. */
char **GetPresetOptions(int32_t *rows, int32_t *cols)
{
    if (rows)
        *rows = PRESETS;
    if (cols)
        *cols = 5;
    return (char **)preset_rows;
}

int32_t GetMode(void) { lock(); int m = cur_mode; unlock(); return m; }
int32_t GetProbeType(void) { return PROBE_TYPE; }
int32_t GetProbeRealId(void) { return PROBE_REAL_ID; }
int32_t GetFpgaRev(void) { return 0x85E2; }
uint32_t GetBoardID(void) { return 0x1; }
uint32_t GetVendorID(void) { return 0x5553; }
uint32_t GetProductID(void) { return PROBE_REAL_ID; }
uint64_t GetFPGAID(void) { return 0x4685E20001ULL; }
int32_t GetWiFiVersion(void) { return 102; }
char *GetProbeAPIVersion(void) { return (char *)"1.0.0-standin"; }
char *GetProbeUniqueID(void) { return (char *)"SIM000001"; }

/* ---- Parameters ---- */

float LelGetParam(int32_t mode, int32_t id)
{
    lock();
    float v = pget(id == 3 ? MODE_B : id == 26 || id == 28 ? MODE_PW : mode, id);
    unlock();
    return v;
}

/* The PW VTI scene: the screen traces the spectrum's envelope point by point on a canvas whose size
 * it gives first; each point adds |velocity| x time since the last one to the VTI. */
#define SCENE_PW_VTI 100
#define SCENE_PW_VTI_PAGE 101
#define PW_VTI_VALUE 300
#define ONE_ICON_VTI 301
static float vti_last_x = -1.0f;

static void vti_trace(float x, float y)   /* lock held */
{
    Param *canvas = param_slot(SCENE_PW_VTI_PAGE, ONE_ICON_VTI, 0);
    if (!canvas || canvas->n < 2 || canvas->arr[0] <= 0 || canvas->arr[1] <= 0)
        return;
    if (vti_last_x >= 0 && x > vti_last_x) {
        float row = y / canvas->arr[1] * LINE_H, base = (LINE_H - 1) * (1.0f - pw_baseline / 100.0f);
        float v = (base - row) * max_speed(MODE_PW) / (LINE_H / 2);
        float seconds = (x - vti_last_x) / canvas->arr[0] * LINE_W / (PW_RATE * COLS_PER_FRAME);
        pset(SCENE_PW_VTI, PW_VTI_VALUE, pget(SCENE_PW_VTI, PW_VTI_VALUE) + fabsf(v) * seconds);
    }
    vti_last_x = x;
}

void LelSetParam(int32_t mode, int32_t id, float value, int32_t callback_id)
{
    lock();
    if (mode == SCENE_PW_VTI && id == PW_VTI_VALUE)   /* a new trace */
        vti_last_x = -1.0f;
    if (id == 3) {   /* one depth for all modes */
        mode = MODE_B;
        value = clampf(value, 2.0f, 30.0f);
    }
    if (id == 26 || id == 28)   /* the PW gate and angle, set while placing the gate in colour mode */
        mode = MODE_PW;
    if (id == 21 && value >= 10000.0f)   /* "method + 10000" turns THI off */
        value -= 10000.0f;
    pset(mode, id, value);
    unlock();
    if (id == 3)
        post(CMD_EVENT, ON_DEPTH_SET, 0);
    if (id == 15)
        post(CMD_EVENT, ON_COLORANGLE_SET, 0);
    if (callback_id > 0)   /* 1 spatial compound, 2 THI, 4 multi focus, 6 multi focus point */
        post(CMD_EVENT, ON_UI_EVENT_DONE, callback_id);
}

void LelGetParamArray(int32_t mode, int32_t id, float *data, int32_t *len)
{
    const float *src;
    lock();
    Param *p = param_slot(mode, id, 0);
    int n = p && p->n ? (src = p->arr, p->n) : default_list(mode, id, &src);
    if (n > list_capacity(id))
        n = list_capacity(id);
    if (!data)
        n = 0;
    if (n > 0)
        memcpy(data, src, (size_t)n * sizeof(float));
    if (len)
        *len = n;
    unlock();
}

void LelSetParamArray(int32_t mode, int32_t id, const float *data, int32_t len)
{
    if (!data || len <= 0)
        return;
    len = len > MAX_ARRAY ? MAX_ARRAY : len;
    lock();
    Param *p = param_slot(mode, id, 1);
    float *a = p ? realloc(p->arr, (size_t)len * sizeof(float)) : NULL;
    if (a) {
        memcpy(a, data, (size_t)len * sizeof(float));
        p->arr = a;
        p->n = len;
    }
    if (mode == SCENE_PW_VTI_PAGE && id == PW_VTI_VALUE && len >= 2)
        vti_trace(data[0], data[1]);
    unlock();
}

int32_t SetTgcArray(const float *data, int32_t len)
{
    LelSetParamArray(MODE_B, 8, data, len);   /* kept as parameter 8, PARAM_TGC_ARRAY */
    return data && len > 0;
}

/* Ids 219-223 from an exported image's JSON sidecar; 0 when the file or the key is missing. */
float LelGetParamFromJsonFile(const char *path, int32_t mode, int32_t id)
{
    static const char *const keys[] = { "\"probeType\"", "\"depth\"", "\"widthPx\"", "\"heightPx\"", "\"mirror\"" };
    char buf[16384], *p;
    FILE *f;
    (void)mode;
    if (!path || id < 219 || id > 223 || !(f = fopen(path, "rb")))
        return 0.0f;
    buf[fread(buf, 1, sizeof(buf) - 1, f)] = 0;
    fclose(f);
    if (!(p = strstr(buf, keys[id - 219])) || !(p = strchr(p, ':')))
        return 0.0f;
    while (*++p == ' ' || *p == '"')
        ;
    return strncmp(p, "true", 4) ? strtof(p, NULL) : 1.0f;
}

/* ---- Patient records: 41 strings each, kept as UTF-8 and keyed by slot 0, the patient id ---- */

static char *utf16_to_utf8(const uint16_t *s)
{
    static const uint8_t lead[] = { 0x00, 0xC0, 0xE0, 0xF0 };
    size_t n = 0, o = 0;
    while (s && s[n])
        n++;
    char *out = malloc(n * 3 + 1);
    for (size_t i = 0; out && i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00u);
        int extra = c < 0x80 ? 0 : c < 0x800 ? 1 : c < 0x10000 ? 2 : 3;
        out[o++] = (char)(lead[extra] | c >> (6 * extra));
        for (int k = extra - 1; k >= 0; k--)
            out[o++] = (char)(0x80 | (c >> (6 * k) & 0x3F));
    }
    if (out)
        out[o] = 0;
    return out;
}

/* 605 inserts and 604 updates a record; either replaces a record that has the same id. */
void LelSetStrArray(int32_t str_id, const uint16_t **data, int32_t len, int32_t *result)
{
    int ok = 0, i = 0;
    if ((str_id == 604 || str_id == 605) && data && len > 0) {
        Patient rec;
        for (int k = 0; k < PT_FIELDS; k++)
            if (!(rec.f[k] = utf16_to_utf8(k < len ? data[k] : NULL)))
                rec.f[k] = calloc(1, 1);
        lock();
        while (i < n_patients && strcmp(patients[i].f[0], rec.f[0]))
            i++;
        if ((ok = i < MAX_PATIENTS)) {
            for (int k = 0; i < n_patients && k < PT_FIELDS; k++)
                free(patients[i].f[k]);
            patients[i] = rec;
            n_patients += i == n_patients;
        }
        unlock();
        for (int k = 0; !ok && k < PT_FIELDS; k++)
            free(rec.f[k]);
    }
    if (result)
        *result = ok;
}

/* Answers as sqlite3_get_table does: col headings first, then the row at list[col + i]. 603
 * finds a patient by id, 608 by position and 609 gives the probe's name. The table stays
 * valid until the next call. */
char **LelGetStrArray(int32_t str_id, int32_t data_id, int32_t *col, int32_t *row)
{
    static char *table[2 * PT_FIELDS], *copies[PT_FIELDS];
    const Patient *p = NULL;
    int n = 0;
    lock();
    for (int i = 0; i < PT_FIELDS; i++) {
        free(copies[i]);
        copies[i] = NULL;
    }
    if (str_id == 609) {
        table[0] = (char *)"probe_name";
        table[1] = (char *)PROBE_NAME;
        n = 1;
    }
    for (int i = 0; (str_id == 603 || str_id == 608) && i < n_patients && !p; i++)
        if (str_id == 603 ? (int32_t)strtoll(patients[i].f[0], NULL, 10) == data_id : i == data_id)
            p = &patients[i];
    for (int i = 0; p && i < PT_FIELDS; i++) {
        copies[i] = strdup(p->f[i]);
        table[i] = (char *)"";   /* the headings are not read */
        table[PT_FIELDS + i] = copies[i] ? copies[i] : (char *)"";
        n = PT_FIELDS;
    }
    unlock();
    if (col)
        *col = n;
    if (row)
        *row = n > 0;
    return table;
}

/* ---- Images and geometry ---- */

static int cine_slot(int index)   /* lock held, cine_count > 0 */
{
    index = index < 0 ? 0 : index >= cine_count ? cine_count - 1 : index;
    return (cine_start + index) % CINE_MAX;
}

/* Cine frame index (0 the oldest of the last CINE_MAX sent); a black frame while none is kept. */
void *GetRawImage(int32_t index)
{
    uint8_t *p = NULL;
    lock();
    if (cine_count > 0) {
        p = cine[cine_slot(index)].buf;
    } else if (ensure(&blank, cur_geom().w, IMG_H)) {
        p = blank.buf;
        for (size_t i = 0; i < blank.cap; i += 4)
            put(p + i, 0, 0, 0);
    }
    unlock();
    return p;
}

int32_t GetCineWidth(int32_t index)
{
    lock();
    int w = cine_count > 0 ? cine[cine_slot(index)].w : cur_geom().w;
    unlock();
    return w;
}

static Geom geom_now(void) { lock(); Geom g = cur_geom(); unlock(); return g; }
int32_t GetMaxFrame(void) { lock(); int n = cine_count; unlock(); return n; }
void ResetFrame(void) { lock(); cine_count = cine_start = 0; unlock(); }
int32_t GetImageWidthPx(void) { return geom_now().w; }
int32_t GetImageHeightPx(void) { return IMG_H; }
int32_t GetDstWidthPx(int32_t base_count) { (void)base_count; return geom_now().w; }
float GetDepth(void) { return geom_now().depth; }
float GetRPx(void) { return geom_now().r; }
float GetOriginXPx(void) { return geom_now().ox; }
float GetOriginYPx(void) { return geom_now().oy; }
float GetRatioPx(void) { return geom_now().s; }   /* image pixels per cm */
float GetTheta(void) { return HALF_ANGLE; }
int32_t GetElement(void) { return ELEMENTS; }
int32_t GetSampleNum(void) { return SAMPLES; }
uint32_t GetGrayMapCount(void) { return 8; }
float GetColorAngleTan(void) { return tanf(LelGetParam(MODE_C, 15) * 3.14159265f / 180.0f); }
int32_t GetMBufferMax(void) { return LINE_W; }
void *GetLineImage(void) { return mbuf; }
int32_t GetPWBufferMax(void) { return LINE_W; }
void *GetPWImage(void) { return pwbuf; }
/* One spectrum is kept; the envelope is drawn into it while OpenPWRealTimeEnvelopeLine_Ex is on. */
int32_t GetPWBufferSize_Ex(void) { return 1; }
void *GetPWEnvImage_Ex(int32_t index, int32_t draw) { (void)index; (void)draw; return pwbuf; }

void SetLinearRoiData(float x, float y, float x2, float y2, float angle_tan)   /* no box ROI on a convex probe */
{
    (void)x; (void)y; (void)x2; (void)y2; (void)angle_tan;
}

void SetConvexRoiData(float start_r, float end_r, float start_theta, float end_theta)
{
    lock();
    roi[0] = start_r;
    roi[1] = end_r;
    roi[2] = start_theta;
    roi[3] = end_theta;
    has_roi = end_r > start_r && end_theta > start_theta;
    unlock();
}

void SetColorInitPercentage(float percentage) { lock(); color_init = percentage; unlock(); }
void SetScanlineMmode(int32_t line) { lock(); m_scanline = line < 0 ? 0 : line >= ELEMENTS ? ELEMENTS - 1 : line; unlock(); }
void SetScanLinePWmode(float f) { lock(); pw_scanline = clampf(f, 0.0f, 1.0f); unlock(); }
float GetScanlinePWmode(void) { lock(); float f = pw_scanline; unlock(); return f; }
void SetDepthPWmode(float f) { lock(); pw_depth = clampf(f, 0.0f, 1.0f); unlock(); }
float GetDepthPercentagePWmode(void) { lock(); float f = pw_depth; unlock(); return f; }
int32_t GetMirrorBmode2(void) { lock(); int m = mirror; unlock(); return m; }
int32_t SetMirrorBmode2(int32_t on) { lock(); mirror = on != 0; unlock(); return 1; }

/* ---- PW tools, status and licences ---- */

int32_t GetBaselinePWmode(void) { lock(); int b = pw_baseline; unlock(); return b; }
void SetBaselinePWmode(int32_t b) { lock(); pw_baseline = b < 0 ? 0 : b > 100 ? 100 : b; unlock(); }
int32_t GetBaselineReversePWmode(void) { lock(); int r = pw_reverse; unlock(); return r; }
void SetBaselineReversePWmode(int32_t r) { lock(); pw_reverse = r != 0; unlock(); }
void OpenPWRealTimeEnvelopeLine_Ex(int32_t draw) { lock(); pw_env_on = draw != 0; unlock(); }
int32_t GetPWFPS(void) { return (int32_t)(PW_RATE * COLS_PER_FRAME); }   /* spectrum columns a second */
float GetPWMaxSpeed(void) { lock(); float v = max_speed(MODE_PW); unlock(); return v; }
float GetColorMaxFlowSpeed(void) { lock(); float v = max_speed(MODE_C); unlock(); return v; }

/* 20 floats: 0 S/D, 1 EDV, 2 PSV, 3 TAMean, 4 PI, 5 RI, 6 VTI, 7 S/B, 8 HR, 9 ACCL, 10 ACCT,
 * 15 TAVMax; velocities in cm/s, VTI in cm, ACCT in s. */
void *GetPWMeasureValuesRealTime_Ex(void)
{
    static float v[20];
    float vmax = GetPWMaxSpeed(), psv = 0.75f * vmax, edv = 0.22f * vmax, mean = pw_mean(vmax);
    float beat = 6.2832f / HEART;
    memset(v, 0, sizeof(v));
    v[0] = v[7] = psv / edv;
    v[1] = edv;
    v[2] = psv;
    v[3] = v[15] = mean;
    v[4] = (psv - edv) / mean;
    v[5] = (psv - edv) / psv;
    v[6] = mean * beat;
    v[8] = 60.0f / beat;
    v[10] = 0.12f * beat;
    v[9] = (psv - edv) / v[10];
    return v;
}

/* 10 floats: 0 VFM and 1 its mean (ml/min), 2 VFM max, 3 the diameter (mm). */
void *GetPWMeasureVolumeValues_Ex(float diam_mm)
{
    static float v[10];
    float vmax = GetPWMaxSpeed(), area = 3.14159265f * diam_mm * diam_mm / 400.0f;   /* cm^2 */
    memset(v, 0, sizeof(v));
    v[0] = v[1] = pw_mean(vmax) * area * 60.0f;
    v[2] = 0.75f * vmax * area * 60.0f;
    v[3] = diam_mm;
    return v;
}

intptr_t GetBatteryLevel(void) { lock(); int b = 100 - (int)(scanned / 3.0f); unlock(); return b > 0 ? b : 0; }   /* 1 % every 3 s */
intptr_t GetTemperature(void) { lock(); int t = scanning ? 36 : 31; unlock(); return t; }
int32_t GetGaugeSOH(void) { return 96; }
int32_t GetSoftwareLicenceAvailable(int32_t which) { (void)which; return 0; }
float GetFrameRate(void) { lock(); float f = frame_rate(); unlock(); return f; }
float GetFrameRateBmode(void) { lock(); float f = fps_b(); unlock(); return f; }
float GetFrameRateCmode(void) { lock(); float f = fps_c(); unlock(); return f; }

/* DICOM pixel spacing, "row\column" in mm, of the image shown in a view of the given size. */
char *GetDicomPixelSpacing(float depth, int32_t px_w, int32_t px_h, int32_t scr_w, int32_t scr_h)
{
    static char text[64];
    float mm = 10.0f / geom_for(depth).s, scale = 1.0f;
    if (px_w > 0 && px_h > 0 && scr_w > 0 && scr_h > 0)
        scale = fminf((float)scr_w / px_w, (float)scr_h / px_h);
    snprintf(text, sizeof(text), "%.6f\\%.6f", mm / scale, mm / scale);
    return text;
}

void GetProbeProperty_Ex(ProbeProperties *p)
{
    if (!p)
        return;
    *p = (ProbeProperties){ .proProbeId = PROBE_TYPE, .element = ELEMENTS, .isConvex = 1 };
    p->r = PROBE_R_CM * 10.0;                         /* mm */
    p->angle = 2.0 * HALF_ANGLE * 180.0 / 3.14159265;   /* field of view, degrees */
    p->width = p->r * 2.0 * HALF_ANGLE;               /* arc length, mm */
    p->pitch = (float)(p->width / ELEMENTS);
    p->txFreq = p->rxFreq = 3.5f;
    p->txFs = p->rxFs = 4.0f * p->txFreq;
    p->soundSpeed = 1540.0f;
    p->zNum = SAMPLES;
    p->fColorPrfKHz = LelGetParam(MODE_C, 9);
    p->fMaxFlowSpeed = GetColorMaxFlowSpeed();
    p->channelNum = 64;
    p->BModeRxSparse = p->CModeRxSparse = p->MModeRxSparse = p->PWModeRxSparse = 1;
    p->DefaultAppID = 46100;
}

/* A register file kept in memory; len is the register's width in bytes (1, 2 or 4). */
static uint32_t reg_mask(int32_t len) { return len > 0 && len < 4 ? (1u << (8 * len)) - 1 : 0xFFFFFFFFu; }

int32_t GetRegData(int32_t adr, int32_t len)
{
    uint32_t v = 0;
    lock();
    for (int i = 0; i < n_regs; i++)
        if (regs[i].adr == adr)
            v = (uint32_t)regs[i].value;
    unlock();
    return (int32_t)(v & reg_mask(len));
}

int32_t SetRegData(int32_t adr, int32_t len, int32_t value)
{
    int i = 0;
    lock();
    while (i < n_regs && regs[i].adr != adr)
        i++;
    int ok = i < 512;
    if (ok) {
        regs[i].adr = adr;
        regs[i].value = (int32_t)((uint32_t)value & reg_mask(len));
        n_regs += i == n_regs;
    }
    unlock();
    return ok;
}
