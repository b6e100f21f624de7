/*
 * Stand-in for the modules' native driver pac_i8017HW_UWP_x64.dll, which talks to the I-8017HW
 * family of analog input modules in a rack. It is not the driver: it exports the entry points that
 * pac8017HWNet imports and serves them from a rack file instead of a device.
 *
 * pac_i8017HW_Init(slot) reads pac_i8017HW_rack.txt in the working directory and takes the line
 * for that slot:  slot jumper firmware gain offset input0 input1 ...
 * Numbers may be written 0x...; the inputs are the signals on channels 0, 1, ... in volts, or mA on
 * the current range. Every call returns 0 on success and non-zero otherwise.
 */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SLOTS 8
#define CHANNELS 32
#define NO_MODULE -1
#define BAD_ARGUMENT -2

typedef struct {
    int present;
    short jumper;
    short firmware;
    unsigned short gain;
    short offset;
    unsigned int led;
    double input[CHANNELS];
} module;

static module rack[SLOTS];

/* Full scale of gain codes 0 to 4: +/-10 V, +/-5 V, +/-2.5 V, +/-1.25 V, +/-20 mA. */
static const double full_scale[] = { 10.0, 5.0, 2.5, 1.25, 20.0 };

static module *find(int slot)
{
    if (slot < 0 || slot >= SLOTS || !rack[slot].present)
        return NULL;
    return &rack[slot];
}

static short read_input(int slot, int ch, int gain, double *value)
{
    module *m = find(slot);
    double fs;
    if (m == NULL)
        return NO_MODULE;
    if (ch < 0 || ch >= CHANNELS || gain < 0 || gain > 4)
        return BAD_ARGUMENT;
    fs = full_scale[gain];
    *value = m->input[ch] > fs ? fs : m->input[ch] < -fs ? -fs : m->input[ch];
    return 0;
}

static short to_hex(double value, int gain)
{
    return (short)lround(value / full_scale[gain] * 32767);
}

/* The mean of count readings of a channel, as values or (hex) as 16-bit codes; a count of 0 is refused. */
static short average(int slot, int ch, int gain, unsigned short count, int hex, double *mean)
{
    double value = 0, sum = 0;
    short result = count == 0 ? BAD_ARGUMENT : 0;
    unsigned short i;
    for (i = 0; i < count && result == 0; i++) {
        result = read_input(slot, ch, gain, &value);
        sum += hex ? to_hex(value, gain) : value;
    }
    if (result == 0)
        *mean = sum / count;
    return result;
}

short pac_i8017HW_GetLibVersion(void)
{
    return 0x0100;
}

void pac_i8017HW_GetLibDate(char *libDate)
{
    strcpy(libDate, "2026/12/13 10:00:00");
}

short pac_i8017HW_Init(int slot)
{
    char line[1024];
    FILE *f;
    if (slot < 0 || slot >= SLOTS)
        return BAD_ARGUMENT;
    memset(&rack[slot], 0, sizeof rack[slot]);
    f = fopen("pac_i8017HW_rack.txt", "r");
    if (f == NULL)
        return NO_MODULE;
    while (fgets(line, sizeof line, f) != NULL) {
        module *m = &rack[slot];
        char *p = line, *end;
        double v[5];
        int n, ch;
        for (n = 0; n < 5; n++, p = end) {
            v[n] = strtod(p, &end);
            if (end == p)
                break;
        }
        if (n < 5 || (int)v[0] != slot)
            continue;
        m->present = 1;
        m->jumper = (short)v[1];
        m->firmware = (short)v[2];
        m->gain = (unsigned short)v[3];
        m->offset = (short)v[4];
        for (ch = 0; ch < CHANNELS; ch++, p = end) {
            m->input[ch] = strtod(p, &end);
            if (end == p)
                break;
        }
        break;
    }
    fclose(f);
    return rack[slot].present ? 0 : NO_MODULE;
}

short pac_i8017HW_GetFirmwareVersion(int slot, short *firmware)
{
    module *m = find(slot);
    if (m == NULL)
        return NO_MODULE;
    *firmware = m->firmware;
    return 0;
}

short pac_i8017HW_Select_SingleEnd(int slot, short selection)
{
    module *m = find(slot);
    if (m == NULL)
        return NO_MODULE;
    m->jumper = selection;
    return 0;
}

short pac_i8017HW_GetSingleEndJumper(int slot, short *jumper)
{
    module *m = find(slot);
    if (m == NULL)
        return NO_MODULE;
    *jumper = m->jumper;
    return 0;
}

short pac_i8017HW_ReadGainOffset_Info(int slot, int gain, unsigned short *gainValue, short *offsetValue)
{
    module *m = find(slot);
    if (m == NULL)
        return NO_MODULE;
    if (gain < 0 || gain > 4)
        return BAD_ARGUMENT;
    *gainValue = m->gain;
    *offsetValue = m->offset;
    return 0;
}

short pac_i8017HW_Read_mA_GainOffset(int slot, short ch, unsigned short *gainValue, short *offsetValue)
{
    module *m = find(slot);
    (void)ch;
    if (m == NULL)
        return NO_MODULE;
    *gainValue = m->gain;
    *offsetValue = m->offset;
    return 0;
}

short pac_i8017HW_SetLED(int slot, unsigned int led)
{
    module *m = find(slot);
    if (m == NULL)
        return NO_MODULE;
    m->led = led;
    return 0;
}

short pac_i8017HW_ReadAI_AVG(int slot, int ch, int gain, unsigned short averageCnt, float *fValue)
{
    double mean;
    short result = average(slot, ch, gain, averageCnt, 0, &mean);
    if (result == 0)
        *fValue = (float)mean;
    return result;
}

short pac_i8017HW_ReadAIHex_AVG(int slot, int ch, int gain, unsigned short averageCnt, short *iValue)
{
    double mean;
    short result = average(slot, ch, gain, averageCnt, 1, &mean);
    if (result == 0)
        *iValue = (short)lround(mean);
    return result;
}

short pac_i8017HW_ReadAI(int slot, int ch, int gain, float *fValue)
{
    return pac_i8017HW_ReadAI_AVG(slot, ch, gain, 1, fValue);
}

short pac_i8017HW_ReadAIHex(int slot, int ch, int gain, short *iValue)
{
    return pac_i8017HW_ReadAIHex_AVG(slot, ch, gain, 1, iValue);
}

short pac_i8017HW_Get_D_Sub_Status(int iSlot, short *D_Sub_Status)
{
    if (find(iSlot) == NULL)
        return NO_MODULE;
    *D_Sub_Status = 1;
    return 0;
}
