/*
 * AI.c - a stand-in for the licensed AI engine AI.dll, written from what LibManager.cs declares
 * (aiInferenceCSharp, Cdecl) and what its callers expect (AiInferenceCSharpResult.UpdateResult
 * and MainActivity2.5.cs).
 *
 * It holds no model and no licence is ever granted, whatever the mission ("MSK", "IMT",
 * "BladderT", "BladderL" or anything else): every coordinate is set below -1, which the callers
 * read as "No license", and the call returns a negative value, which they read as an inference
 * that ended with an error. It writes no file (no image.png or mask.png).
 */
#include <stdint.h>

#define AI_NO_LICENCE (-2)

int32_t aiInferenceCSharp(const char *mission, int32_t *col_up, int32_t *row_up, int32_t *col_down,
                          int32_t *row_down, int32_t *col_up2, int32_t *row_up2, int32_t *col_down2,
                          int32_t *row_down2)
{
    int32_t *out[] = { col_up, row_up, col_down, row_down, col_up2, row_up2, col_down2, row_down2 };
    (void)mission;
    for (int i = 0; i < 8; i++)
        if (out[i])
            *out[i] = AI_NO_LICENCE;
    return AI_NO_LICENCE;
}
