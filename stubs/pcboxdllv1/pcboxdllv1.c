/* Stands in for pcboxdllv1.dll, the vendor driver of the 容大S1/Y系列 PC scale (no such scale here).
   The port always opens; once open, the scale shows what pcboxdllv1.scale in the current folder says
   ("<net grams> <stable 1/0>", else a stable 1250 g); tare and zero are noted in pcboxdllv1.log.
   Built as libpcboxdllv1.so; Mono reaches it through the dllmap in ElecGetWeight.dll.config. */
#include <stdio.h>

static void note(const char *command)
{
    FILE *f = fopen("pcboxdllv1.log", "a");
    if (f) { fputs(command, f); fputs("\n", f); fclose(f); }
}

static int opened;

int pcbox_OpenComm(int comn, int baud) { opened = 1; return 1; }
int pcbox_CloseComm(void) { opened = 0; return 1; }
void pcbox_tare(void) { note("tare"); }
void pcbox_zero(void) { note("zero"); }
int pcbox_GetWeight(int *net, int *tare, int *stable, int *atZero, int *atTare)
{
    int n = 1250, s = 1;
    FILE *f = fopen("pcboxdllv1.scale", "r");
    if (f) { if (fscanf(f, "%d %d", &n, &s) != 2) { n = 1250; s = 1; } fclose(f); }
    *net = n; *tare = 0; *stable = s; *atZero = 0; *atTare = 0;
    return opened ? 1 : 0;
}
