/*
 * Stand-in for advapi32.dll's privilege calls, built as libadvapi32.so on non-Windows systems,
 * where Mono finds it beside the assemblies. Only the calls that W10AntiSpyDll.Permissions makes:
 * a single process token whose privileges, named as Windows names them, are turned on and off.
 */
#include <errno.h>
#include <stdint.h>
#include <stddef.h>

#define ERROR_INVALID_HANDLE 6
#define ERROR_NO_SUCH_PRIVILEGE 1313
#define SE_PRIVILEGE_ENABLED 0x0002
#define PROCESS_TOKEN ((void *)1)

/* Windows' LUIDs of the privileges the token holds, and whether each is turned on. */
static const struct { const char *name; int64_t luid; } known[] = {
  { "SeTakeOwnershipPrivilege", 9 },
  { "SeBackupPrivilege", 17 },
  { "SeRestorePrivilege", 18 },
};
#define KNOWN_COUNT (sizeof known / sizeof known[0])
static int enabled[KNOWN_COUNT];

#pragma pack(push, 4)
typedef struct {
  uint32_t PrivilegeCount;
  struct { int64_t Luid; uint32_t Attributes; } Privileges[1];
} TOKEN_PRIVILEGES;
#pragma pack(pop)

int OpenProcessToken(void *process, uint32_t access, void **token)
{
  (void)process;
  (void)access;
  *token = PROCESS_TOKEN;
  return 1;
}

static int same_name(const uint16_t *wide, const char *name)
{
  while (*name && *wide == (uint16_t)*name) {
    wide++;
    name++;
  }
  return *wide == 0 && *name == 0;
}

int LookupPrivilegeValueW(const uint16_t *system, const uint16_t *name, int64_t *luid)
{
  (void)system;
  for (size_t i = 0; i < KNOWN_COUNT; i++) {
    if (same_name(name, known[i].name)) {
      *luid = known[i].luid;
      return 1;
    }
  }
  errno = ERROR_NO_SUCH_PRIVILEGE;
  return 0;
}

int AdjustTokenPrivileges(void *token, int disable_all, const TOKEN_PRIVILEGES *state,
                          uint32_t length, void *previous, uint32_t *return_length)
{
  (void)length;
  (void)previous;
  (void)return_length;
  if (token != PROCESS_TOKEN) {
    errno = ERROR_INVALID_HANDLE;
    return 0;
  }
  for (size_t i = 0; i < KNOWN_COUNT; i++) {
    if (disable_all)
      enabled[i] = 0;
    for (uint32_t p = 0; state && p < state->PrivilegeCount; p++) {
      if (state->Privileges[p].Luid == known[i].luid)
        enabled[i] = (state->Privileges[p].Attributes & SE_PRIVILEGE_ENABLED) != 0;
    }
  }
  return 1;
}
