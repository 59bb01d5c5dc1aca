/*
 * Stands in for the phone's native libraries: coredll.dll (Windows CE system calls),
 * phone.dll (the dialer), RCTCE.dll (the Wi-Fi call engine) and alteNoUtil.dll (the vendor's
 * key hook and vibrator helper). Every entry point the program calls is here;
 * each prints one line to stderr with what the program asked for and returns a value that
 * lets the program go on. App.config maps the DLL names to this library.
 *
 * Strings declared as `string` arrive as UTF-8 (Mono's default marshalling); pointers the
 * program builds itself and byte[] arguments hold UTF-16 (the DTMF digits are ASCII).
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#define LOG(...) fprintf(stderr, "winmstubs: " __VA_ARGS__)

/* Prints a NUL-terminated UTF-16 string as UTF-8. */
static void put16(const uint16_t *s)
{
	if (!s) {
		fputs("(null)", stderr);
		return;
	}
	for (; *s; s++) {
		unsigned c = *s;
		if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
		if (c < 0x80)
			fputc(c, stderr);
		else if (c < 0x800)
			fprintf(stderr, "%c%c", 0xC0 | c >> 6, 0x80 | (c & 0x3F));
		else if (c < 0x10000)
			fprintf(stderr, "%c%c%c", 0xE0 | c >> 12, 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
		else
			fprintf(stderr, "%c%c%c%c", 0xF0 | c >> 18, 0x80 | (c >> 12 & 0x3F),
				0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
	}
}

/* ---- alteNoUtil.dll ---- */

void Start(void *wnd, int32_t flags)
{
	LOG("Start(hwnd %p, keys %d)\n", wnd, flags);
}

void Stop(void)
{
	LOG("Stop()\n");
}

void alteNoSHNavigateBack(void)
{
	LOG("alteNoSHNavigateBack()\n");
}

void DoVibrate(int32_t count, int32_t lastTime, int32_t spaceTime)
{
	LOG("DoVibrate(%d pulses of %d ms, %d ms apart)\n", count, lastTime, spaceTime);
}

/* ---- coredll.dll ---- */

int32_t PlaySoundW(const char *name, void *module, uint32_t flags)
{
	LOG("PlaySoundW(\"%s\", flags 0x%x)\n", name ? name : "(null)", flags);
	return 1;
}

void *ImmGetContext(void *wnd)
{
	LOG("ImmGetContext(hwnd %p)\n", wnd);
	return NULL;
}

int32_t ImmSetOpenStatus(void *imc, int32_t open)
{
	LOG("ImmSetOpenStatus(himc %p, %d)\n", imc, open);
	return 1;
}

uint32_t ImmEscape(void *kl, void *imc, uint32_t escape, void *data)
{
	LOG("ImmEscape(himc %p, escape 0x%x, data %p)\n", imc, escape, data);
	return 0;
}

void *GetFocus(void)
{
	LOG("GetFocus()\n");
	return NULL;
}

void *GetCapture(void)
{
	LOG("GetCapture()\n");
	return NULL;
}

int32_t SetWindowText(void *wnd, const char *text)
{
	LOG("SetWindowText(hwnd %p, \"%s\")\n", wnd, text ? text : "(null)");
	return 1;
}

void SetForegroundWindow(void *wnd)
{
	LOG("SetForegroundWindow(hwnd %p)\n", wnd);
}

void *FindWindowW(const char *className, const char *windowName)
{
	LOG("FindWindowW(\"%s\", \"%s\")\n", className ? className : "(null)",
		windowName ? windowName : "(null)");
	return NULL;
}

void ShowWindow(void *wnd, int32_t show)
{
	LOG("ShowWindow(hwnd %p, %d)\n", wnd, show);
}

int32_t SendMessage(void *wnd, uint32_t msg, uint32_t wParam, uint32_t lParam)
{
	LOG("SendMessage(hwnd %p, msg 0x%x, %u, %u)\n", wnd, msg, wParam, lParam);
	return 0;
}

/* The layout of the program's ShellExecuteInfo class (src/Utils/NativeMethods.cs). */
struct ShellExecuteInfo {
	uint32_t cbSize, fMask;
	void *hwnd;
	const uint16_t *lpVerb, *lpFile, *lpParameters, *lpDirectory;
	int32_t nShow;
	void *hInstApp, *lpIDList;
	const uint16_t *lpClass;
	void *hkeyClass;
	uint32_t dwHotKey;
	void *hIcon, *hProcess;
};

int32_t ShellExecuteEx(struct ShellExecuteInfo *info)
{
	LOG("ShellExecuteEx(file \"");
	put16(info->lpFile);
	fputs("\", parameters \"", stderr);
	put16(info->lpParameters);
	fputs("\")\n", stderr);
	return 1;
}

/* The Windows CE SYSTEM_INFO layout the program declares (src/Utils/Logger.cs). */
struct SystemInfo {
	uint16_t processorArchitecture, reserved;
	int32_t pageSize, minimumApplicationAddress, maximumApplicationAddress;
	int32_t activeProcessorMask, numberOfProcessors, processorType, allocationGranularity;
	int16_t processorLevel, processorRevision;
};

void GetSystemInfo(struct SystemInfo *info)
{
	LOG("GetSystemInfo()\n");
	memset(info, 0, sizeof *info);
	info->pageSize = (int32_t)sysconf(_SC_PAGESIZE);
	info->numberOfProcessors = (int32_t)sysconf(_SC_NPROCESSORS_ONLN);
}

/* ---- phone.dll ---- */

/* The program's PhoneMakeCallInfo struct (src/Utils/Phone.cs): six pointer-sized fields. */
struct PhoneMakeCallInfo {
	intptr_t cbSize, dwFlags;
	const uint16_t *pszDestAddress, *pszAppName, *pszCalledParty, *pszComment;
};

void *PhoneMakeCall(struct PhoneMakeCallInfo *info)
{
	LOG("PhoneMakeCall(\"");
	put16(info->pszDestAddress);
	fprintf(stderr, "\", flags %ld)\n", (long)info->dwFlags);
	return NULL;
}

/* ---- RCTCE.dll ---- */

/* No call engine here: the program then places the call over the cellular line. */
void *NewRTC(void *wnd)
{
	LOG("NewRTC(hwnd %p)\n", wnd);
	return NULL;
}

int32_t InitRegisterClient(void *rtc)
{
	LOG("InitRegisterClient(%p)\n", rtc);
	return 0;
}

/* The password is not printed. */
int32_t DoLogOn(void *rtc, const uint16_t *user, const uint16_t *pass, const uint16_t *uri,
	const uint16_t *server, const uint16_t *transport)
{
	LOG("DoLogOn(user \"");
	put16(user);
	fputs("\", uri \"", stderr);
	put16(uri);
	fputs("\", server \"", stderr);
	put16(server);
	fputs("\", transport \"", stderr);
	put16(transport);
	fputs("\")\n", stderr);
	return 0;
}

int32_t DoConnect(void *rtc, const uint16_t *localUri, const uint16_t *destUri, const char *dtmf)
{
	LOG("DoConnect(from \"");
	put16(localUri);
	fputs("\", to \"", stderr);
	put16(destUri);
	fprintf(stderr, "\", dtmf \"%s\")\n", dtmf ? dtmf : "(null)");
	return 0;
}

int32_t DoLogOff(void *rtc)
{
	LOG("DoLogOff(%p)\n", rtc);
	return 0;
}

int32_t DoDisConnect(void *rtc)
{
	LOG("DoDisConnect(%p)\n", rtc);
	return 0;
}

int32_t DisposeRTC(void *rtc)
{
	LOG("DisposeRTC(%p)\n", rtc);
	return 0;
}
