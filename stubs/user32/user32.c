/*
 * Stand-in for the one Windows API function that NodeFilterForm imports from user32.dll, which
 * Mono does not have. Built into libuser32.so beside the program, where Mono finds it for
 * "user32.dll". It cannot see Mono's own scroll bars, so it always reports the scroll bar as not
 * visible.
 */
#include <stdint.h>
#include <string.h>

#define STATE_SYSTEM_INVISIBLE 0x00008000

typedef struct
{
    int32_t left;
    int32_t top;
    int32_t right;
    int32_t bottom;
} RECT;

/* The layout of NodeFilterForm.SCROLLBARINFO. */
typedef struct
{
    int32_t cbSize;
    RECT rcScrollBar;
    int32_t dxyLineButton;
    int32_t xyThumbTop;
    int32_t xyThumbBottom;
    int32_t reserved;
    int32_t rgstate[6];
} SCROLLBARINFO;

int32_t GetScrollBarInfo(void *hwnd, uint32_t idObject, SCROLLBARINFO *psbi)
{
    int32_t size = psbi->cbSize;
    memset(psbi, 0, sizeof(*psbi));
    psbi->cbSize = size;
    psbi->rgstate[0] = STATE_SYSTEM_INVISIBLE;
    return 1;
}
