/* Stand-in for Sense4.dll, the SenseLock dongle library (the device and its driver cannot be had here).
   It answers that no device is attached: the list is empty and every call on a device fails,
   so the key modules run their "no key" path. It holds no key and runs no key program. */
#include <stdint.h>
#include <stddef.h>

#define S4_KEY_REMOVED 0x06u
#define S4_NO_LIST     0x12u

uint32_t S4Enum(void *ctx, uint32_t *size) { if (size) *size = 0; return S4_NO_LIST; }
uint32_t S4Open(void *ctx) { return S4_KEY_REMOVED; }
uint32_t S4OpenEx(void *ctx, void *openInfo) { return S4_KEY_REMOVED; }
uint32_t S4Close(void *ctx) { return S4_KEY_REMOVED; }
uint32_t S4Control(void *ctx, uint32_t code, void *in, uint32_t inLen, void *out, uint32_t outLen, uint32_t *ret) { if (ret) *ret = 0; return S4_KEY_REMOVED; }
uint32_t S4CreateDir(void *ctx, const char *id, uint32_t size, uint32_t flags) { return S4_KEY_REMOVED; }
uint32_t S4ChangeDir(void *ctx, const char *path) { return S4_KEY_REMOVED; }
uint32_t S4EraseDir(void *ctx, const char *id) { return S4_KEY_REMOVED; }
uint32_t S4VerifyPin(void *ctx, void *pin, uint32_t len, uint32_t type) { return S4_KEY_REMOVED; }
uint32_t S4ChangePin(void *ctx, void *oldPin, uint32_t oldLen, void *newPin, uint32_t newLen, uint32_t type) { return S4_KEY_REMOVED; }
uint32_t S4WriteFile(void *ctx, const char *id, uint32_t offset, void *buf, uint32_t bufSize, uint32_t fileSize, uint32_t *written, uint32_t flags, uint32_t type) { if (written) *written = 0; return S4_KEY_REMOVED; }
uint32_t S4Execute(void *ctx, const char *id, void *in, uint32_t inLen, void *out, uint32_t outLen, uint32_t *ret) { if (ret) *ret = 0; return S4_KEY_REMOVED; }
