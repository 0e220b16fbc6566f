/* Stand-in for Windows Installer's msi.dll, which Linux lacks: only the calls that the custom
   actions and their example make through DTF. Properties stay in memory; messages go to stdout. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef unsigned short wchar; /* DTF passes UTF-16 */
enum { MOST = 64 }; /* handles open at once, and properties or fields in each */
static struct { int open; unsigned count; wchar *names[MOST], *values[MOST]; } handles[MOST];

static size_t size(const wchar *text) { size_t n = 1; while (*text++) n++; return n * sizeof(wchar); }
static wchar *copy(const wchar *text) { return memcpy(malloc(size(text)), text, size(text)); }
static int differ(const wchar *a, const wchar *b) { while (*a && *a == *b) a++, b++; return *a != *b; }

static unsigned open_handle(unsigned count)
{
	unsigned handle = 1;
	while (handles[handle].open) handle++;
	handles[handle].open = 1;
	handles[handle].count = count;
	return handle;
}

static unsigned find(unsigned session, const wchar *name)
{
	unsigned i = 0;
	while (i < handles[session].count && differ(handles[session].names[i], name)) i++;
	return i;
}

unsigned MsiOpenPackageExW(const wchar *path, unsigned options, unsigned *session)
{
	*session = open_handle(0);
	return 0;
}

int MsiGetMode(unsigned session, unsigned mode) { return 0; }

unsigned MsiSetPropertyW(unsigned session, const wchar *name, const wchar *value)
{
	unsigned i = find(session, name);
	if (i == handles[session].count) handles[session].names[handles[session].count++] = copy(name);
	free(handles[session].values[i]);
	handles[session].values[i] = copy(value);
	return 0;
}

unsigned MsiGetPropertyW(unsigned session, const wchar *name, wchar *value, unsigned *length)
{
	unsigned i = find(session, name);
	const wchar *text = i < handles[session].count ? handles[session].values[i] : (wchar[]) { 0 };
	unsigned needed = size(text) / sizeof(wchar), result = *length < needed ? 234 : 0; /* ERROR_MORE_DATA */
	if (!result) memcpy(value, text, size(text));
	*length = needed - 1;
	return result;
}

unsigned MsiCreateRecord(unsigned count) { return open_handle(count); }

unsigned MsiRecordGetFieldCount(unsigned record) { return handles[record].count; }

unsigned MsiRecordSetStringW(unsigned record, unsigned field, const wchar *value)
{
	free(handles[record].values[field]);
	handles[record].values[field] = copy(value);
	return 0;
}

int MsiProcessMessage(unsigned session, unsigned type, unsigned record)
{
	for (wchar *c = handles[record].values[0]; c && *c; c++) putchar(*c < 128 ? *c : '?');
	putchar('\n');
	fflush(stdout);
	return 0;
}

unsigned MsiCloseHandle(unsigned handle)
{
	for (unsigned i = 0; i < MOST; i++) free(handles[handle].names[i]), free(handles[handle].values[i]);
	memset(&handles[handle], 0, sizeof handles[handle]);
	return 0;
}
