/*
 * Stand-in for the native GalmerexAudioEffectsSDK.dll, the effects library of the USB headset
 * (Talledex) that DriverAPI (008_SmartAudioCore/src/AudioDriverAPI/DriverAPI.cs) binds by
 * P/Invoke. It simulates one plugged-in headset: the state the program sets (channels,
 * virtualization and speaker placement, voice processing, environment, equalizer and custom
 * profiles, karaoke, LED) is held in memory and read back. Only the exports the program calls;
 * each returns 0 for success and -1 for failure, as the callers expect. Built by gcc (build.sh).
 */
#include <math.h>
#include <string.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define FIRST_CUSTOM_EQ 12
#define EQ_SLOTS 22

typedef struct { int SizeOfStruct, IsSupportedTwoChannel, IsSupportedFourChannel, IsSupportedSixChannel, IsSupportedEightChannel; } audioChannelDesc;
/* 8 speakers (LF, RF, Center, Sub, LB, RB, LS, RS), each an angle then a distance, then the listener's x and y. */
typedef struct { int SizeOfStucture; double values[18]; } audioEffectParameter;
typedef struct { int SizeOfStucture; double distance[8]; } audioEffectDistanceDesc;
typedef struct __attribute__((packed)) { int SizeOfStucture; int db[8]; } audioEffectDBDesc;
typedef struct __attribute__((packed)) { int SizeOfStucture; int bands[10]; char desc[32]; } eqSettingDesc;

static int channels = 8, virtualization, aec, nr, environment, roomSize = 1, eqType = 1, led;
static int karaoke, magicVoice, magicVoiceType, micEcho, micEchoLevel, keyShift, keyShiftLevel = 4, vocalCancel, vocalCancelLevel;
static int switchChannelPending;
static audioEffectParameter placement;
static eqSettingDesc eqProfiles[EQ_SLOTS], userDefined;
static int eqValid[EQ_SLOTS];

/* The preset equalizers 1 to 11 (Default, Dance, Bass, Treble, Live, Rock, Soft-Rock, Jazz, Metal, Rap, Classic, Vocal; 0 unused). */
static const int presets[FIRST_CUSTOM_EQ][10] = {
    {0}, {0}, {4, 3, 1, 0, -1, 0, 1, 2, 3, 3}, {6, 5, 4, 2, 0, 0, 0, 0, 0, 0}, {0, 0, 0, 0, 0, 1, 2, 4, 5, 6},
    {-2, 0, 1, 2, 3, 3, 2, 1, 1, 0}, {4, 3, 2, 0, -1, -1, 1, 2, 3, 4}, {2, 1, 0, -1, -1, 0, 1, 2, 2, 3},
    {3, 2, 1, 1, -1, -1, 0, 1, 2, 3}, {5, 4, 2, 0, -1, 1, 2, 3, 4, 4}, {4, 3, 1, 0, -1, 0, 1, 1, 2, 3},
    {0, 0, 0, 0, 0, 0, -2, -2, -2, -4}
};

static void loadPresets(void)
{
    static int loaded;
    if (loaded) return;
    for (int i = 1; i < FIRST_CUSTOM_EQ; i++)
    {
        memcpy(eqProfiles[i].bands, i == 1 ? presets[0] : presets[i], sizeof eqProfiles[i].bands);
        eqValid[i] = 1;
    }
    loaded = 1;
}

EXPORT int enumSupportedChannel(audioChannelDesc *desc)
{
    desc->IsSupportedTwoChannel = desc->IsSupportedFourChannel = desc->IsSupportedSixChannel = desc->IsSupportedEightChannel = 1;
    return 0;
}

EXPORT int setChannelNumber(int number)
{
    if (number != 2 && number != 4 && number != 6 && number != 8) return -1;
    channels = number;
    return 0;
}

EXPORT int getChannelNumber(void) { return channels; }
EXPORT int setVirtualAudioChannelFlag(int flag) { virtualization = flag; return 0; }
EXPORT int getVirtualAudioChannelFlag(void) { return virtualization; }

EXPORT int setAudioEffectAngelDistance(audioEffectParameter *desc)
{
    if (desc->SizeOfStucture != (int)sizeof placement) return -2;
    placement = *desc;
    return 0;
}

EXPORT int getAudioEffectAngelDistance(audioEffectParameter *desc)
{
    if (desc->SizeOfStucture != (int)sizeof placement) return -2;
    memcpy(desc->values, placement.values, sizeof placement.values);
    return 0;
}

/* Inverse-distance law: 0 dB at 20 units from the listener, 6 dB less each time the distance doubles. */
EXPORT int getDBfromDistance(audioEffectDistanceDesc *distances, audioEffectDBDesc *levels)
{
    for (int i = 0; i < 8; i++)
    {
        double d = distances->distance[i] > 1 ? distances->distance[i] : 1;
        levels->db[i] = (int)lround(-20 * log10(d / 20));
    }
    return 0;
}

EXPORT int setAECEnableFlag(int flag) { aec = flag; return 0; }
EXPORT int getAECEnableFlag(void) { return aec; }
EXPORT int setNREnableFlag(int flag) { nr = flag; return 0; }
EXPORT int getNREnableFlag(void) { return nr; }

EXPORT int setEnvironmentEffect(int index, int size)
{
    if (index < -1 || index > 26 || size < 0 || size > 2) return -1;
    environment = index;
    roomSize = size;
    return 0;
}

EXPORT int getEnvironmentEffect(int *index, int *size)
{
    *index = environment;
    *size = roomSize;
    return 0;
}

/* A custom profile (12 to 21) made current takes the bands last given by setCurrentUserDefinedEQDesc. */
EXPORT int setEQType(int index)
{
    loadPresets();
    if (index < 1 || index >= EQ_SLOTS) return -1;
    if (index >= FIRST_CUSTOM_EQ)
    {
        eqProfiles[index] = userDefined;
        eqValid[index] = 1;
    }
    eqType = index;
    return 0;
}

EXPORT int getEQType(void) { return eqType; }

EXPORT int getEQDesc(eqSettingDesc *desc, int index)
{
    loadPresets();
    if (index < 1 || index >= EQ_SLOTS || !eqValid[index]) return -1;
    memcpy(desc->bands, eqProfiles[index].bands, sizeof desc->bands);
    memcpy(desc->desc, eqProfiles[index].desc, sizeof desc->desc);
    return 0;
}

EXPORT int setCurrentUserDefinedEQDesc(eqSettingDesc *desc)
{
    userDefined = *desc;
    return 0;
}

EXPORT int removeEQDesc(const char *name)
{
    int found = -1;
    for (int i = FIRST_CUSTOM_EQ; i < EQ_SLOTS; i++)
    {
        if (eqValid[i] && strncmp(eqProfiles[i].desc, name, sizeof eqProfiles[i].desc) == 0)
        {
            eqValid[i] = 0;
            found = 0;
        }
    }
    return found;
}

EXPORT int setKaraokeFlag(int flag) { karaoke = flag; return 0; }
EXPORT int getKaraokeFlag(void) { return karaoke; }
EXPORT int setMagicVoiceFlag(int flag) { magicVoice = flag; return 0; }
EXPORT int getMagicVoiceFlag(void) { return magicVoice; }
EXPORT int setMagicVoiceType(int type) { magicVoiceType = type; return 0; }
EXPORT int getMagicVoiceType(void) { return magicVoiceType; }
EXPORT int setMicEchoFlag(int flag) { micEcho = flag; return 0; }
EXPORT int getMicEchoFlag(void) { return micEcho; }
EXPORT int setMicEchoEffect(int level) { if (level < 0 || level > 24) return -1; micEchoLevel = level; return 0; }
EXPORT int getMicEchoEffect(void) { return micEchoLevel; }
EXPORT int setKeyShiftingFlag(int flag) { keyShift = flag; return 0; }
EXPORT int getKeyShiftingFlag(void) { return keyShift; }
EXPORT int setKeyShiftingEffect(int level) { if (level < 0 || level > 8) return -1; keyShiftLevel = level; return 0; }
EXPORT int getKeyShiftingEffect(void) { return keyShiftLevel; }
EXPORT int setVocalCancellationFlag(int flag) { vocalCancel = flag; return 0; }
EXPORT int getVocalCancellationFlag(void) { return vocalCancel; }
EXPORT int setVocalCancellationEffect(int level) { vocalCancelLevel = level; return 0; }
EXPORT int getVocalCancellationEffect(void) { return vocalCancelLevel; }

/* The karaoke page's reset: every voice effect off and at its middle setting. */
EXPORT int resetKaraokeMagicPage(void)
{
    magicVoice = magicVoiceType = micEcho = micEchoLevel = keyShift = vocalCancel = vocalCancelLevel = 0;
    keyShiftLevel = 4;
    return 0;
}

EXPORT int resetKaraokeService(void) { return 0; }

/* The strings are 64 characters each, one byte or two (UTF-16) per character as the caller's size tells. */
EXPORT int getAudioExtraInfo(void *info)
{
    static const char *texts[5] = { "Virtual 7.1 surround", "USB audio headset", "1.0.0.0", "USB audio controller", "DirectX 11" };
    int wide = *(int *)info > 4 + 5 * 64;
    char *field = (char *)info + 4;
    memset(field, 0, 5 * 64 * (wide ? 2 : 1));
    for (int i = 0; i < 5; i++, field += 64 * (wide ? 2 : 1))
    {
        for (int c = 0; texts[i][c]; c++) field[wide ? 2 * c : c] = texts[i][c];
    }
    return 0;
}

EXPORT int IsCallarioCX2076xAudio(void) { return 1; }
EXPORT int IsTargetCallarioDevice(void) { return 1; }
EXPORT int releaseLibrary(void) { return 0; }

/* 1 (PLUG_IN): the simulated headset is online. */
EXPORT int GetCurrentOnlineStatus(void) { return 1; }

EXPORT int GetPidVid(int *pid, int *vid)
{
    *pid = 0x70;
    *vid = 0x2AED;
    return 0;
}

/* No button is ever pressed on the simulated headset: waits a moment, as a read would, and reports none. */
EXPORT int ReceiveVirtualizationReport(void)
{
    usleep(200000);
    return 0;
}

EXPORT int setLEDStatus(int status) { if (status < 0 || status > 2) return -1; led = status; return 0; }
EXPORT int GetSwitchChannelAction(void) { return switchChannelPending; }
EXPORT int SetSwtichChannelStatus(int status) { switchChannelPending = status; return 0; }
