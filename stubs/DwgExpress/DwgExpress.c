/* Stand-in for the DwgExpress library (DwgExpress.dll), an outside native CAD library that can't
 * be had here; built as libDwgExpress.so, which Mono loads for DllImport("DwgExpress.dll").
 * It converts nothing: it checks its calls as the library does, reports each error through the
 * error callback before it returns it, and writes an empty drawing of the chosen format and
 * version. Strings arrive as UTF-16, the unlock string as a char string. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* enumDwgExpressError */
enum { eErrCantLoadTool = 1, eErrUserBreak, eErrInvalidToolType, eErrNotInitialized, eErrCantOpenFile,
	eErrInvalidToolId, eErrToolError, eErrFileNotOpen, eErrInvalidParam, eErrUserBuffToSmal };

/* OutputDxfDwg.UniqueId, enumOutputFormat and enumOutputVersion */
#define OUTPUT_DXF_DWG 0x101
enum { outputFormat_DXF = 1, outputFormat_BDXF, outputFormat_DWG };
static const char *versions[] = { "AC1004", "AC1006", "AC1009", "AC1009", "AC1012", "AC1014", "AC1015",
	"AC1015", "AC1018", "AC1018", "AC1018", "AC1021", "AC1024", "AC1027" };

typedef int (*abort_callback)(void);
typedef void (*error_callback)(int toolId, int type, const uint16_t *param1, const uint16_t *param2);

static int started;
static char unlock_string[256];
static abort_callback on_abort;
static error_callback on_error;
static char *open_file;

static int fail(int toolId, int type, const uint16_t *param)
{
	if (on_error)
		on_error(toolId, type, param, NULL);
	return type;
}

/* A new UTF-8 copy of a UTF-16 string. */
static char *utf8(const uint16_t *s)
{
	size_t n = 0;
	while (s && s[n])
		n++;
	char *out = malloc(n * 3 + 1), *p = out;
	for (size_t i = 0; i < n; i++) {
		uint32_t c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n)
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		if (c < 0x80) {
			*p++ = c;
		} else if (c < 0x800) {
			*p++ = 0xC0 | c >> 6;
			*p++ = 0x80 | (c & 0x3F);
		} else if (c < 0x10000) {
			*p++ = 0xE0 | c >> 12;
			*p++ = 0x80 | (c >> 6 & 0x3F);
			*p++ = 0x80 | (c & 0x3F);
		} else {
			*p++ = 0xF0 | c >> 18;
			*p++ = 0x80 | (c >> 12 & 0x3F);
			*p++ = 0x80 | (c >> 6 & 0x3F);
			*p++ = 0x80 | (c & 0x3F);
		}
	}
	*p = 0;
	return out;
}

/* The value attribute of the settings element NAME, 0 when there is none. */
static int setting(const char *settings, const char *name)
{
	char key[64];
	snprintf(key, sizeof key, "<%s ", name);
	const char *p = strstr(settings, key);
	p = p ? strstr(p, "value=\"") : NULL;
	return p ? atoi(p + 7) : 0;
}

/* A binary DXF group: the code in two bytes, little-endian, then the value ended by 0. */
static void group(FILE *f, int code, const char *value)
{
	fputc(code & 0xFF, f);
	fputc(code >> 8, f);
	fputs(value, f);
	fputc(0, f);
}

int dwgeInitialize(void *reserved)
{
	started = 1;
	return 0;
}

void dwgeCloseFile(void)
{
	free(open_file);
	open_file = NULL;
}

void dwgeFinish(void)
{
	dwgeCloseFile();
	started = 0;
}

void dwgeUnlockLibrary(const char *text)
{
	snprintf(unlock_string, sizeof unlock_string, "%s", text ? text : "");
}

void dwgeSetAbortCallback(abort_callback callback)
{
	on_abort = callback;
}

void dwgeSetErrorCallback(error_callback callback)
{
	on_error = callback;
}

int dwgeOpenFile(const uint16_t *fileName)
{
	if (!started)
		return fail(0, eErrNotInitialized, fileName);
	char *path = utf8(fileName);
	FILE *f = fopen(path, "rb");
	if (!f) {
		free(path);
		return fail(0, eErrCantOpenFile, fileName);
	}
	fclose(f);
	dwgeCloseFile();
	open_file = path;
	return 0;
}

int dwgeRunOutputToolByFileName(const uint16_t *toolFileName, const uint16_t *settings, const uint16_t *fileName)
{
	if (!started)
		return fail(0, eErrNotInitialized, toolFileName);
	char *tool = utf8(toolFileName);
	int known = strcmp(tool, "outputdxfdwg.ot") == 0;
	free(tool);
	if (!known)
		return fail(0, eErrCantLoadTool, toolFileName);
	if (!open_file)
		return fail(OUTPUT_DXF_DWG, eErrFileNotOpen, NULL);

	char *xml = utf8(settings);
	int type = setting(xml, "outputType"), version = setting(xml, "outputVersion");
	/* The settings are one SETTINGS element: XML whose root is left open is not read. */
	int closed = strstr(xml, "</SETTINGS>") != NULL;
	free(xml);
	if (!closed || type < outputFormat_DXF || type > outputFormat_DWG || version < 1 || version > 14)
		return fail(OUTPUT_DXF_DWG, eErrInvalidParam, settings);
	if (on_abort && on_abort() != 0)
		return fail(OUTPUT_DXF_DWG, eErrUserBreak, NULL);

	const char *code = versions[version - 1];
	char *path = utf8(fileName);
	FILE *f = fopen(path, "wb");
	free(path);
	if (!f)
		return fail(OUTPUT_DXF_DWG, eErrToolError, fileName);
	if (type == outputFormat_DXF) {
		fprintf(f, "0\nSECTION\n2\nHEADER\n9\n$ACADVER\n1\n%s\n0\nENDSEC\n0\nEOF\n", code);
	} else if (type == outputFormat_BDXF) {
		fwrite("AutoCAD Binary DXF\r\n\x1a", 1, 22, f);
		group(f, 0, "SECTION");
		group(f, 2, "HEADER");
		group(f, 9, "$ACADVER");
		group(f, 1, code);
		group(f, 0, "ENDSEC");
		group(f, 0, "EOF");
	} else {
		fwrite(code, 1, 6, f);
	}
	return fclose(f) == 0 ? 0 : fail(OUTPUT_DXF_DWG, eErrToolError, fileName);
}
