/*
 * Stand-in for the CCM COM server, the native component of the client that hosts remote sessions.
 * That server does not exist on Linux; this file is not it. Built as libole32.so, it answers the
 * CoCreateInstance that Mono calls for CCMCtrlClass, ConnectionCtrlClass and CCMCtrlFactoryClass
 * (a class factory of CCM controls), implements only the members that the library calls (every
 * other vtable slot answers E_NOTIMPL), and exports the host's side (CcmHost_*) that the example
 * and the tests call: launching sessions, adding connection strength reports, reading what was
 * posted, and raising events. Every result comes from what the host side or the library handed it.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef int32_t HRESULT;
typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } GUID;

#define S_OK 0
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_FAIL ((HRESULT)0x80004005)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define CONNECT_E_NOCONNECTION ((HRESULT)0x80040200)
#define CLASS_E_NOAGGREGATION ((HRESULT)0x80040110)

#define IID_IUNKNOWN "00000000-0000-0000-C000-000000000046"
#define CLSID_CCMCTRL "A87FE8ED-0B20-4D00-B497-D1B54F176231"
#define CLSID_CONNECTIONCTRL "BDEE5C39-0A61-464D-BF64-AA16275BF1C4"
#define CLSID_CCMCTRLFACTORY "D085A4AB-CAB1-4729-9DF8-FCEEDDBD19E4"
#define IID_ICLASSFACTORY "00000001-0000-0000-C000-000000000046"
#define IID_ICCMCTRL "5F6A8DB8-51DF-413D-946C-F424A3168C35"
#define IID_ICCMCTRL2 "9C25DF55-32BE-46E6-A0BE-844F4C937651" /* also CCMCtrl */
#define IID_ICONNECTIONPOINTCONTAINER "B196B284-BAB4-101A-B69C-00AA00341D07"
#define IID_ICONNECTIONPOINT "B196B286-BAB4-101A-B69C-00AA00341D07"
#define IID_ICONNECTIONCTRL_PRIVATEICO "DAE32A9F-DC07-4EE1-8EB1-944E060694F4"

/* IConnectionCtrl ... IConnectionCtrl7 (and ConnectionCtrl, which shares IConnectionCtrl7's GUID)
 * are prefixes of each other, so one vtable in IConnectionCtrl7 order answers all of them. */
static const char *const connection_iids[] = {
    "239D08F9-0EC1-43F1-96D9-D11C3FB10A8E", "010A6A8D-FABF-4183-B6B5-381543AE77D5",
    "93DC5239-6A8F-4854-8435-C57C2F5D2F18", "D208EC23-A881-4D8A-B5DF-1692947334E2",
    "EE057803-4DA1-48C9-B449-1EC3C3580DA2", "F8ABF367-CE51-450F-8F5C-7F05228A8633",
    "A9C9BAB6-B5E7-406B-A7C6-00426BEDBD48"};

/* The source interfaces that CCMCtrlClass lists in ComSourceInterfaces, one connection point each. */
enum { EV_CONNECTIONLEASE, EV_CONNECTIONCTRL, EV_SESSIONSTATE, EV_SESSIONSHARING, EV_SESSIONERROR,
       EV_APPLICATION, EV_VIRTUALCHANNEL, EV_PRIVATEICO, EV_AZUREADSSON, EV_CCMEVENTS, EV_COUNT };
static const char *const source_iids[EV_COUNT] = {
    "84F40EE3-4EF6-495D-8A26-B4E5DD83E007", "FEF88E72-BA7D-4F09-8A14-816D8EB39987",
    "CBACA88C-FA22-4B27-9F2A-7A0517227FE3", "A8424E71-33FB-44E7-BD7F-8A7795AB12FA",
    "CBBF4AE1-AD1E-44B7-9C82-C04A1EDC5C6A", "2356A355-6B99-4BA0-9CBF-6C13789A9887",
    "91602FD4-080E-44E5-BC6C-7AEBB7C36F2D", "ABCAD60C-D071-4683-AC98-50AEB736B2A2",
    "90C733DC-157F-4FFF-A611-60C6ECEC1D59", "8788A9F7-3DA4-48FF-B2AB-0D89C98C474F"};

/* CCM_CONNECTION_STRENGTH_METRICS_REPORT (Pack 8), CCM_CONNECTION_STRENGTH_METRICS and
 * CCM_CONNECTION_STRENGTH_NOTIFICATION (Pack 4), laid out as CCM.cs declares them. */
typedef struct {
    int64_t timePoint;
    uint64_t sessionSizeInPixels;
    int32_t score, metricsContributingToCalculation, metricsContributingToScore;
    uint64_t roundTripTime;
    int32_t roundTripTimeScore;
    uint64_t bandwidth;
    int32_t bandwidthScore;
    uint8_t packetLoss;
    int32_t packetLossScore;
    int8_t wifiSignalStrength;
    int32_t wifiSignalStrengthScore;
    uint8_t cpuUtilization, memoryUtilization, diskUtilization;
    int8_t isDisconnected;
} Report;

#pragma pack(push, 4)
typedef struct {
    const char *clientVersion, *remoteHostName, *remoteOs, *remoteHostVersion, *transportProtocol,
        *gatewayName, *clientIP;
    uint32_t metricsThatShouldBeDisplayed;
    int32_t mostFrequentStatus;
    uint32_t numberOfReports;
    Report *reports;
    int8_t areNotificationsSnoozed;
} Metrics;

typedef struct { int32_t oldScore, newScore; uint32_t contributingMetric; } Notification;
#pragma pack(pop)

/* ---- Sessions: the host's state, shared by every connection control ---- */

typedef struct { char *name, *pipe; uint32_t number; } Channel;
typedef struct { uint32_t message, wParam, lParam; int8_t toChildOnly; } Posted;

typedef struct {
    char *profile[3]; /* ServerName, ConnectionBar, InitialProgram */
    char guid[37];
    int32_t window;
    int32_t security[6];
    Channel *channels;
    int nchannels;
    Posted *posted;
    int nposted;
    Report *reports;
    int nreports;
    char *snooze;
} Session;

static Session *sessions;
static int nsessions;
static int32_t next_connection_id;

static Session *session(int32_t h) { return h >= 1 && h <= nsessions ? &sessions[h - 1] : NULL; }

static char *dup(const char *s) { return s ? strdup(s) : NULL; }

static int grow(void *array, int count, size_t size)
{
    void **p = array;
    *p = realloc(*p, (count + 1) * size);
    return count + 1;
}

/* ---- GUIDs ---- */

static int guid_is(const GUID *g, const char *s)
{
    char text[37];
    snprintf(text, sizeof text, "%08X-%04X-%04X-%02X%02X-%02X%02X%02X%02X%02X%02X", g->a, g->b, g->c,
             g->d[0], g->d[1], g->d[2], g->d[3], g->d[4], g->d[5], g->d[6], g->d[7]);
    return strcasecmp(text, s) == 0;
}

static GUID guid_of(const char *s)
{
    GUID g;
    unsigned d[8];
    sscanf(s, "%8x-%4hx-%4hx-%2x%2x-%2x%2x%2x%2x%2x%2x", &g.a, &g.b, &g.c, &d[0], &d[1], &d[2], &d[3],
           &d[4], &d[5], &d[6], &d[7]);
    for (int i = 0; i < 8; i++)
        g.d[i] = (uint8_t)d[i];
    return g;
}

/* ---- COM plumbing: an interface pointer is the address of a vtable pointer ---- */

typedef HRESULT (*QueryInterfaceFn)(void *, const GUID *, void **);
typedef uint32_t (*RefFn)(void *);
#define VTBL(p) (*(void ***)(p))
#define ADDREF(p) (((RefFn)VTBL(p)[1])(p))
#define RELEASE(p) (((RefFn)VTBL(p)[2])(p))
#define CONTAINER(p, type, field) ((type *)((char *)(p) - offsetof(type, field)))

static HRESULT not_implemented(void) { return E_NOTIMPL; }

static void **vtable(int slots, void *qi, void *addref, void *release)
{
    void **v = malloc(slots * sizeof(void *));
    for (int i = 0; i < slots; i++)
        v[i] = (void *)not_implemented;
    v[0] = qi, v[1] = addref, v[2] = release;
    return v;
}

/* Nothing calls into Mono while holding the lock: Mono's finalizer thread calls Release while it holds a
 * lock of its own, which a sink's QueryInterface takes. Sinks let go of while an event is being raised
 * are released once none is. */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int raising;
static void **dropped;
static int ndropped;

static void drop(void *sink) /* with the lock held */
{
    ndropped = grow(&dropped, ndropped, sizeof(void *));
    dropped[ndropped - 1] = sink;
}

static void unlock_and_release_dropped(void)
{
    void **list = NULL;
    int n = 0;
    if (!raising) {
        list = dropped, n = ndropped;
        dropped = NULL, ndropped = 0;
    }
    pthread_mutex_unlock(&lock);
    for (int i = 0; i < n; i++)
        RELEASE(list[i]);
    free(list);
}

/* ---- The connection control ---- */

typedef struct {
    void **vtbl;     /* IConnectionCtrl ... IConnectionCtrl7, ConnectionCtrl */
    void **vtbl_ico; /* IConnectionCtrl_PrivateICO */
    int refs;
    int32_t id;
} Conn;

static void **conn_vtbl, **conn_ico_vtbl;
static Conn *last_created_conn;

static HRESULT conn_qi(void *self, const GUID *iid, void **ppv)
{
    Conn *c = self;
    *ppv = NULL;
    if (guid_is(iid, IID_IUNKNOWN))
        *ppv = &c->vtbl;
    for (size_t i = 0; i < sizeof connection_iids / sizeof *connection_iids; i++)
        if (guid_is(iid, connection_iids[i]))
            *ppv = &c->vtbl;
    if (guid_is(iid, IID_ICONNECTIONCTRL_PRIVATEICO))
        *ppv = &c->vtbl_ico;
    if (!*ppv)
        return E_NOINTERFACE;
    __atomic_add_fetch(&c->refs, 1, __ATOMIC_SEQ_CST);
    return S_OK;
}

static uint32_t conn_addref(void *self) { return __atomic_add_fetch(&((Conn *)self)->refs, 1, __ATOMIC_SEQ_CST); }

static uint32_t conn_release(void *self)
{
    Conn *c = self;
    int refs = __atomic_sub_fetch(&c->refs, 1, __ATOMIC_SEQ_CST);
    if (refs == 0)
        free(c);
    return refs;
}

static HRESULT ico_qi(void *self, const GUID *iid, void **ppv) { return conn_qi(CONTAINER(self, Conn, vtbl_ico), iid, ppv); }
static uint32_t ico_addref(void *self) { return conn_addref(CONTAINER(self, Conn, vtbl_ico)); }
static uint32_t ico_release(void *self) { return conn_release(CONTAINER(self, Conn, vtbl_ico)); }

static HRESULT GetConnectionID(Conn *c, int32_t *id)
{
    *id = c->id;
    return S_OK;
}

static HRESULT GetSessionGUIDById(void *self, int32_t h, char **guid)
{
    Session *s = session(h);
    if (!s)
        return E_INVALIDARG;
    *guid = strdup(s->guid);
    return S_OK;
}

static HRESULT GetIcaProfileString(void *self, int32_t h, int32_t option, char **value)
{
    Session *s = session(h);
    if (!s || option < 0 || option > 2)
        return E_INVALIDARG;
    *value = dup(s->profile[option]);
    return S_OK;
}

static HRESULT SnoozeConnectionStrengthIndicatorNotification(void *self, int32_t h, const char *value)
{
    Session *s = session(h);
    if (!s)
        return E_INVALIDARG;
    free(s->snooze);
    s->snooze = dup(value);
    return S_OK;
}

static HRESULT GetConnectionStrengthReports(void *self, int32_t h, uint32_t *count, Report **reports)
{
    Session *s = session(h);
    if (!s)
        return E_INVALIDARG;
    *count = s->nreports;
    if (s->nreports) {
        *reports = malloc(s->nreports * sizeof(Report));
        memcpy(*reports, s->reports, s->nreports * sizeof(Report));
    }
    return S_OK;
}

static Channel *channel(Session *s, const char *name)
{
    for (int i = 0; i < s->nchannels; i++)
        if (strcmp(s->channels[i].name, name) == 0)
            return &s->channels[i];
    return NULL;
}

static HRESULT GetGlobalChannelNumber(void *self, int32_t h, const char *name, uint32_t *number)
{
    Session *s = session(h);
    if (!s)
        return E_INVALIDARG;
    Channel *ch = name ? channel(s, name) : NULL;
    *number = ch ? ch->number : 0;
    return S_OK;
}

static HRESULT CreateChannelPipe(void *self, int32_t h, const char *name, const char *pipe, uint32_t *number)
{
    Session *s = session(h);
    if (!s)
        return E_INVALIDARG;
    *number = 0;
    if (!name || !*name)
        return S_OK;
    Channel *ch = channel(s, name);
    if (!ch) {
        s->nchannels = grow(&s->channels, s->nchannels, sizeof(Channel));
        ch = &s->channels[s->nchannels - 1];
        ch->name = strdup(name);
        ch->pipe = NULL;
        ch->number = s->nchannels;
    }
    free(ch->pipe);
    ch->pipe = dup(pipe);
    *number = ch->number;
    return S_OK;
}

static HRESULT GetSecuritySettings(void *self, int32_t h, int32_t option, int32_t *value)
{
    Session *s = session(h);
    if (!s || option < 0 || option > 5)
        return E_INVALIDARG;
    *value = s->security[option];
    return S_OK;
}

static HRESULT SetSecuritySettings(void *self, int32_t h, int32_t option, int32_t value)
{
    Session *s = session(h);
    if (!s || option < 0 || option > 5)
        return E_INVALIDARG;
    s->security[option] = value;
    return S_OK;
}

static HRESULT GetEngineMainWindow(void *self, int32_t h, int32_t *window)
{
    Session *s = session(h);
    if (!s)
        return E_INVALIDARG;
    *window = s->window;
    return S_OK;
}

static HRESULT PostMessage(void *self, int32_t h, uint32_t message, uint32_t wParam, uint32_t lParam, int8_t toChildOnly)
{
    Session *s = session(h);
    if (!s)
        return E_INVALIDARG;
    s->nposted = grow(&s->posted, s->nposted, sizeof(Posted));
    s->posted[s->nposted - 1] = (Posted){message, wParam, lParam, toChildOnly};
    return S_OK;
}

static Conn *conn_new(void)
{
    if (!conn_vtbl) {
        /* Slots: 3 + the method's index in IConnectionCtrl7 (Interfaces.cs) or PrivateICO. */
        conn_vtbl = vtable(51, conn_qi, conn_addref, conn_release);
        conn_vtbl[3] = GetConnectionID;
        conn_vtbl[42] = GetSessionGUIDById;
        conn_vtbl[45] = GetIcaProfileString;
        conn_vtbl[46] = SnoozeConnectionStrengthIndicatorNotification;
        conn_vtbl[47] = GetConnectionStrengthReports;
        conn_ico_vtbl = vtable(47, ico_qi, ico_addref, ico_release);
        conn_ico_vtbl[14] = GetGlobalChannelNumber;
        conn_ico_vtbl[18] = CreateChannelPipe;
        conn_ico_vtbl[19] = GetSecuritySettings;
        conn_ico_vtbl[20] = SetSecuritySettings;
        conn_ico_vtbl[36] = GetEngineMainWindow;
        conn_ico_vtbl[42] = PostMessage;
    }
    Conn *c = calloc(1, sizeof(Conn));
    c->vtbl = conn_vtbl;
    c->vtbl_ico = conn_ico_vtbl;
    c->refs = 1;
    c->id = ++next_connection_id;
    return c;
}

/* ---- The CCM control, its connection points and their sinks ---- */

typedef struct Ctrl Ctrl;
typedef struct { void *sink; int32_t cookie; } Sink;

typedef struct {
    void **vtbl; /* IConnectionPoint */
    Ctrl *owner;
    int index;
    int32_t next_cookie;
    Sink *sinks;
    int nsinks;
} Point;

struct Ctrl {
    void **vtbl;     /* ICCMCtrl, ICCMCtrl2, CCMCtrl */
    void **vtbl_cpc; /* IConnectionPointContainer */
    int refs;
    Conn **conns;
    int nconns;
    Point points[EV_COUNT];
    Ctrl *next;
};

static Ctrl *ctrls;
static void **ctrl_vtbl, **cpc_vtbl, **point_vtbl;

static HRESULT ctrl_qi(void *self, const GUID *iid, void **ppv)
{
    Ctrl *c = self;
    *ppv = NULL;
    if (guid_is(iid, IID_IUNKNOWN) || guid_is(iid, IID_ICCMCTRL) || guid_is(iid, IID_ICCMCTRL2))
        *ppv = &c->vtbl;
    else if (guid_is(iid, IID_ICONNECTIONPOINTCONTAINER))
        *ppv = &c->vtbl_cpc;
    else
        return E_NOINTERFACE;
    __atomic_add_fetch(&c->refs, 1, __ATOMIC_SEQ_CST);
    return S_OK;
}

static uint32_t ctrl_addref(void *self) { return __atomic_add_fetch(&((Ctrl *)self)->refs, 1, __ATOMIC_SEQ_CST); }

static uint32_t ctrl_release(void *self)
{
    Ctrl *c = self;
    int refs = __atomic_sub_fetch(&c->refs, 1, __ATOMIC_SEQ_CST);
    if (refs == 0) {
        pthread_mutex_lock(&lock);
        for (Ctrl **p = &ctrls; *p; p = &(*p)->next)
            if (*p == c) {
                *p = c->next;
                break;
            }
        for (int i = 0; i < EV_COUNT; i++) {
            for (int j = 0; j < c->points[i].nsinks; j++)
                drop(c->points[i].sinks[j].sink);
            free(c->points[i].sinks);
        }
        unlock_and_release_dropped();
        for (int i = 0; i < c->nconns; i++)
            conn_release(c->conns[i]);
        free(c->conns);
        free(c);
    }
    return refs;
}

/* The wrapper that Mono makes for an interface coming back from native code must already exist as a
 * ConnectionCtrlClass for CcmSdk's cast to work. On the server's own platform the coclass lookup
 * plays this part; here the stand-in asks Mono to create that class through its embedding API,
 * which calls CoCreateInstance below, and hands back the object created there. */
static Conn *create_through_runtime(void)
{
    void *(*domain_get)(void) = dlsym(RTLD_DEFAULT, "mono_domain_get");
    void *(*image_loaded)(const char *) = dlsym(RTLD_DEFAULT, "mono_image_loaded");
    void *(*class_from_name)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
    void *(*class_get_type)(void *) = dlsym(RTLD_DEFAULT, "mono_class_get_type");
    void *(*type_get_object)(void *, void *) = dlsym(RTLD_DEFAULT, "mono_type_get_object");
    void *(*get_corlib)(void) = dlsym(RTLD_DEFAULT, "mono_get_corlib");
    void *(*desc_new)(const char *, int32_t) = dlsym(RTLD_DEFAULT, "mono_method_desc_new");
    void *(*desc_search)(void *, void *) = dlsym(RTLD_DEFAULT, "mono_method_desc_search_in_class");
    void *(*runtime_invoke)(void *, void *, void **, void **) = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    uint32_t (*gchandle_new)(void *, int32_t) = dlsym(RTLD_DEFAULT, "mono_gchandle_new");
    if (!domain_get || !image_loaded || !class_from_name || !class_get_type || !type_get_object ||
        !get_corlib || !desc_new || !desc_search || !runtime_invoke || !gchandle_new)
        return NULL;
    void *image = image_loaded("Obrotro.CCM.ClientLibrary");
    void *klass = image ? class_from_name(image, "Obrotro.CCM.ClientLibrary", "ConnectionCtrlClass") : NULL;
    void *activator = class_from_name(get_corlib(), "System", "Activator");
    void *method = desc_search(desc_new("System.Activator:CreateInstance(System.Type)", 1), activator);
    if (!klass || !method)
        return NULL;
    void *args[1] = {type_get_object(domain_get(), class_get_type(klass))};
    void *exception = NULL;
    last_created_conn = NULL;
    void *wrapper = runtime_invoke(method, NULL, args, &exception);
    if (exception || !wrapper)
        return NULL;
    gchandle_new(wrapper, 0);
    return last_created_conn;
}

static HRESULT CreateConnectionCtrl2(void *self, const char *name, void **out)
{
    Ctrl *c = self;
    Conn *conn = create_through_runtime();
    *out = NULL;
    if (!conn)
        return E_FAIL;
    c->nconns = grow(&c->conns, c->nconns, sizeof(Conn *));
    c->conns[c->nconns - 1] = conn;
    conn_addref(conn);
    conn_addref(conn);
    *out = conn;
    return S_OK;
}

static HRESULT RemoveConnectionCtrl2(void *self, void *conn)
{
    Ctrl *c = self;
    for (int i = 0; i < c->nconns; i++)
        if ((void *)c->conns[i] == conn) {
            c->conns[i] = c->conns[--c->nconns];
            conn_release(conn);
            return S_OK;
        }
    return E_INVALIDARG;
}

static HRESULT cpc_qi(void *self, const GUID *iid, void **ppv) { return ctrl_qi(CONTAINER(self, Ctrl, vtbl_cpc), iid, ppv); }
static uint32_t cpc_addref(void *self) { return ctrl_addref(CONTAINER(self, Ctrl, vtbl_cpc)); }
static uint32_t cpc_release(void *self) { return ctrl_release(CONTAINER(self, Ctrl, vtbl_cpc)); }

static HRESULT FindConnectionPoint(void *self, const GUID *iid, void **point)
{
    Ctrl *c = CONTAINER(self, Ctrl, vtbl_cpc);
    for (int i = 0; i < EV_COUNT; i++)
        if (guid_is(iid, source_iids[i])) {
            ctrl_addref(c);
            *point = &c->points[i];
            return S_OK;
        }
    *point = NULL;
    return CONNECT_E_NOCONNECTION;
}

static HRESULT point_qi(void *self, const GUID *iid, void **ppv)
{
    *ppv = NULL;
    if (!guid_is(iid, IID_IUNKNOWN) && !guid_is(iid, IID_ICONNECTIONPOINT))
        return E_NOINTERFACE;
    ctrl_addref(((Point *)self)->owner);
    *ppv = self;
    return S_OK;
}

static uint32_t point_addref(void *self) { return ctrl_addref(((Point *)self)->owner); }
static uint32_t point_release(void *self) { return ctrl_release(((Point *)self)->owner); }

static HRESULT Advise(void *self, void *sink, int32_t *cookie)
{
    Point *p = self;
    ADDREF(sink);
    pthread_mutex_lock(&lock);
    p->nsinks = grow(&p->sinks, p->nsinks, sizeof(Sink));
    p->sinks[p->nsinks - 1] = (Sink){sink, ++p->next_cookie};
    *cookie = p->next_cookie;
    pthread_mutex_unlock(&lock);
    return S_OK;
}

static HRESULT Unadvise(void *self, int32_t cookie)
{
    Point *p = self;
    HRESULT hr = CONNECT_E_NOCONNECTION;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < p->nsinks; i++)
        if (p->sinks[i].cookie == cookie) {
            drop(p->sinks[i].sink);
            memmove(&p->sinks[i], &p->sinks[i + 1], (p->nsinks - i - 1) * sizeof(Sink));
            p->nsinks--;
            hr = S_OK;
            break;
        }
    unlock_and_release_dropped();
    return hr;
}

static Ctrl *ctrl_new(void)
{
    if (!ctrl_vtbl) {
        ctrl_vtbl = vtable(14, ctrl_qi, ctrl_addref, ctrl_release);
        ctrl_vtbl[12] = CreateConnectionCtrl2;
        ctrl_vtbl[13] = RemoveConnectionCtrl2;
        cpc_vtbl = vtable(5, cpc_qi, cpc_addref, cpc_release);
        cpc_vtbl[4] = FindConnectionPoint;
        point_vtbl = vtable(8, point_qi, point_addref, point_release);
        point_vtbl[5] = Advise;
        point_vtbl[6] = Unadvise;
    }
    Ctrl *c = calloc(1, sizeof(Ctrl));
    c->vtbl = ctrl_vtbl;
    c->vtbl_cpc = cpc_vtbl;
    c->refs = 1;
    for (int i = 0; i < EV_COUNT; i++)
        c->points[i] = (Point){point_vtbl, c, i, 0, NULL, 0};
    pthread_mutex_lock(&lock);
    c->next = ctrls;
    ctrls = c;
    pthread_mutex_unlock(&lock);
    return c;
}

/* ---- The class factory (CCMCtrlFactoryClass): it creates CCM controls ---- */

/* One factory for the whole process, never freed, so it counts no references. */
static void **factory_vtbl;

static HRESULT factory_qi(void *self, const GUID *iid, void **ppv)
{
    *ppv = guid_is(iid, IID_IUNKNOWN) || guid_is(iid, IID_ICLASSFACTORY) ? self : NULL;
    return *ppv ? S_OK : E_NOINTERFACE;
}

static uint32_t factory_ref(void *self) { return 1; }

static HRESULT CreateInstance(void *self, void *outer, const GUID *iid, void **ppv)
{
    if (outer)
        return CLASS_E_NOAGGREGATION;
    Ctrl *c = ctrl_new();
    HRESULT hr = ctrl_qi(c, iid, ppv);
    ctrl_release(c);
    return hr;
}

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **ppv)
{
    HRESULT hr;
    *ppv = NULL;
    if (guid_is(clsid, CLSID_CCMCTRL)) {
        hr = CreateInstance(NULL, NULL, iid, ppv);
    } else if (guid_is(clsid, CLSID_CONNECTIONCTRL)) {
        Conn *c = conn_new();
        last_created_conn = c;
        hr = conn_qi(c, iid, ppv);
        conn_release(c);
    } else if (guid_is(clsid, CLSID_CCMCTRLFACTORY)) {
        if (!factory_vtbl) {
            factory_vtbl = vtable(5, factory_qi, factory_ref, factory_ref);
            factory_vtbl[3] = CreateInstance;
        }
        hr = factory_qi(&factory_vtbl, iid, ppv);
    } else {
        hr = REGDB_E_CLASSNOTREG;
    }
    return hr;
}

/* ---- Raising events: every sink of the source interface's connection points is called ---- */

/* Collects the sinks of every CCM control for one source interface, each QueryInterfaced for it. */
static int sinks_of(int source, void **out, int max)
{
    GUID iid = guid_of(source_iids[source]);
    void *found[256];
    int n = 0, count = 0;
    pthread_mutex_lock(&lock);
    raising++;
    for (Ctrl *c = ctrls; c; c = c->next)
        for (int i = 0; i < c->points[source].nsinks && n < max; i++)
            found[n++] = c->points[source].sinks[i].sink;
    pthread_mutex_unlock(&lock);
    for (int i = 0; i < n; i++)
        if (((QueryInterfaceFn)VTBL(found[i])[0])(found[i], &iid, &out[count]) == S_OK)
            count++;
    pthread_mutex_lock(&lock);
    raising--;
    unlock_and_release_dropped();
    return count;
}

#define RAISE(source, slot, signature, ...)                                        \
    do {                                                                           \
        void *sinks[256];                                                          \
        int count = sinks_of(source, sinks, 256);                                  \
        for (int i = 0; i < count; i++) {                                          \
            ((HRESULT(*) signature)VTBL(sinks[i])[slot])(sinks[i], __VA_ARGS__);   \
            RELEASE(sinks[i]);                                                     \
        }                                                                          \
    } while (0)

void CcmHost_RaiseSessionState(int32_t session, int32_t eventID)
{
    RAISE(EV_SESSIONSTATE, 3, (void *, int32_t, int32_t), session, eventID);
}

void CcmHost_RaiseConnectionCtrlEvent(int32_t connection, int32_t eventID)
{
    RAISE(EV_CONNECTIONCTRL, 3, (void *, int32_t, int32_t), connection, eventID);
}

void CcmHost_RaiseConnectionLeaseEvent(int32_t session, int32_t severity, const char *correlationID, const char *guid,
                                       uint32_t winStationId, uint32_t status, int32_t eventID)
{
    RAISE(EV_CONNECTIONLEASE, 3, (void *, int32_t, int32_t, const char *, const char *, uint32_t, uint32_t, int32_t),
          session, severity, correlationID, guid, winStationId, status, eventID);
}

void CcmHost_RaiseSessionSharingEvent(int32_t session, int32_t eventID)
{
    RAISE(EV_SESSIONSHARING, 3, (void *, int32_t, int32_t), session, eventID);
}

void CcmHost_RaiseSessionErrorEvent(int32_t session, int32_t eventID)
{
    RAISE(EV_SESSIONERROR, 3, (void *, int32_t, int32_t), session, eventID);
}

void CcmHost_RaiseApplicationEvent(int32_t session, int32_t application, int32_t eventID)
{
    RAISE(EV_APPLICATION, 3, (void *, int32_t, int32_t, int32_t), session, application, eventID);
}

void CcmHost_RaiseVirtualChannelEvent(int32_t session, const char *channelName, int32_t eventID)
{
    RAISE(EV_VIRTUALCHANNEL, 3, (void *, int32_t, const char *, int32_t), session, channelName, eventID);
}

void CcmHost_RaisePrivateIcoEvent(int32_t session, int32_t eventID)
{
    RAISE(EV_PRIVATEICO, 3, (void *, int32_t, int32_t), session, eventID);
}

void CcmHost_RaiseAzureADSSOnEvent(int32_t clSessionID, int32_t session, int32_t eventID, uint32_t errorCode,
                                   const char *deviceID)
{
    RAISE(EV_AZUREADSSON, 3, (void *, int32_t, int32_t, int32_t, uint32_t, const char *), clSessionID, session, eventID,
          errorCode, deviceID);
}

/* ---- The host's side ---- */

int32_t CcmHost_LaunchSession(const char *serverName, const char *connectionBar, const char *initialProgram)
{
    nsessions = grow(&sessions, nsessions, sizeof(Session));
    Session *s = &sessions[nsessions - 1];
    memset(s, 0, sizeof *s);
    s->profile[0] = dup(serverName);
    s->profile[1] = dup(connectionBar);
    s->profile[2] = dup(initialProgram);
    uint8_t r[16];
    FILE *f = fopen("/dev/urandom", "rb");
    fread(r, 1, sizeof r, f);
    fclose(f);
    r[6] = (r[6] & 0x0F) | 0x40;
    r[8] = (r[8] & 0x3F) | 0x80;
    snprintf(s->guid, sizeof s->guid, "%02x%02x%02x%02x-%02x%02x-%02x%02x-%02x%02x-%02x%02x%02x%02x%02x%02x", r[0], r[1],
             r[2], r[3], r[4], r[5], r[6], r[7], r[8], r[9], r[10], r[11], r[12], r[13], r[14], r[15]);
    s->window = 0x10000 + 0x10 * nsessions;
    CcmHost_RaiseSessionState(nsessions, 0 /* CCMSessionStateEvent_Created */);
    return nsessions;
}

void CcmHost_AddConnectionStrengthReport(int32_t h, const Report *report)
{
    Session *s = session(h);
    if (!s)
        return;
    int32_t previous = s->nreports ? s->reports[s->nreports - 1].score : 0;
    s->nreports = grow(&s->reports, s->nreports, sizeof(Report));
    s->reports[s->nreports - 1] = *report;

    int counts[5] = {0}, most = 0;
    for (int i = 0; i < s->nreports; i++)
        if (s->reports[i].score >= 1 && s->reports[i].score <= 4)
            counts[s->reports[i].score]++;
    for (int score = 1; score <= 4; score++)
        if (counts[score] > counts[most])
            most = score;
    int snoozed = s->snooze && *s->snooze;
    Metrics metrics = {0};
    metrics.remoteHostName = s->profile[0];
    metrics.mostFrequentStatus = most;
    metrics.numberOfReports = s->nreports;
    metrics.reports = s->reports;
    metrics.areNotificationsSnoozed = (int8_t)snoozed;
    RAISE(EV_CCMEVENTS, 3, (void *, int32_t, Metrics *), h, &metrics);

    if (previous && previous != report->score && !snoozed) {
        Notification notification = {previous, report->score, (uint32_t)report->metricsContributingToScore};
        RAISE(EV_CCMEVENTS, 4, (void *, int32_t, Notification *), h, &notification);
    }
}

int32_t CcmHost_LastPostedMessage(int32_t h, uint32_t *message, uint32_t *wParam, uint32_t *lParam, int8_t *toChildOnly)
{
    Session *s = session(h);
    if (!s || !s->nposted)
        return 0;
    Posted *p = &s->posted[s->nposted - 1];
    *message = p->message, *wParam = p->wParam, *lParam = p->lParam, *toChildOnly = p->toChildOnly;
    return s->nposted;
}
