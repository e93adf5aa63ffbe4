/*
 * AI.c - a stand-in for the licensed AI engine AI.dll, written from what LibManager.cs declares
 * (aiInferenceCSharp, Cdecl) and what its callers expect (AiInferenceCSharpResult.UpdateResult
 * and MainActivity2.5.cs).
 *
 * It holds no model and no licence is ever granted, whatever the mission: the call ends at once
 * (returns 1, "done") with every coordinate below -1, which the callers read as "No license".
 * As a finished inference does, it writes the mission's result image in the current directory,
 * here its input image unchanged: image.png -> mask.png for "MSK" and "IMT", imageT.png ->
 * maskT.png for "BladderT", imageL.png -> maskL.png for "BladderL". Without that input (or for
 * any other mission) it returns -1, an inference that ended with an error.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define AI_DONE 1
#define AI_ERROR (-1)
#define AI_NO_LICENCE (-2)

/* Copies the file src to dst; 0 when done. */
static int copy_file(const char *src, const char *dst)
{
    char buf[65536];
    size_t n;
    int ok = 1;
    FILE *in = fopen(src, "rb");
    FILE *out;
    if (!in)
        return -1;
    out = fopen(dst, "wb");
    if (!out)
    {
        fclose(in);
        return -1;
    }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        if (fwrite(buf, 1, n, out) != n)
            ok = 0;
    fclose(in);
    if (fclose(out) != 0)
        ok = 0;
    return ok ? 0 : -1;
}

int32_t aiInferenceCSharp(const char *mission, int32_t *col_up, int32_t *row_up, int32_t *col_down,
                          int32_t *row_down, int32_t *col_up2, int32_t *row_up2, int32_t *col_down2,
                          int32_t *row_down2)
{
    int32_t *out[] = { col_up, row_up, col_down, row_down, col_up2, row_up2, col_down2, row_down2 };
    const char *src = NULL, *dst = NULL;
    for (int i = 0; i < 8; i++)
        if (out[i])
            *out[i] = AI_NO_LICENCE;
    if (strcmp(mission, "MSK") == 0 || strcmp(mission, "IMT") == 0)
    {
        src = "image.png";
        dst = "mask.png";
    }
    else if (strcmp(mission, "BladderT") == 0)
    {
        src = "imageT.png";
        dst = "maskT.png";
    }
    else if (strcmp(mission, "BladderL") == 0)
    {
        src = "imageL.png";
        dst = "maskL.png";
    }
    if (!src || copy_file(src, dst) != 0)
        return AI_ERROR;
    return AI_DONE;
}
