/*
 * Stand-in for the FrameMaker host behind the FDK bridge library "wwfdkwrap" (libwwfdkwrap.so).
 * FrameMaker itself is not available here. This library answers the bridge calls that the
 * adapter makes when it converts a MIF document: it "attaches" to a session (version 17), opens
 * documents by path, saves a MIF document as MIF (a copy of the file), when MIF or the default
 * file type (the document's own format) is asked for, and closes documents.
 * The other bridge entries that FrameConnection reaches report failure: no object (0 or a null
 * pointer), an FE_ error status, or an empty value; setters change nothing. There is no
 * SyveTiaClient inside this host, so client calls answer FE_NameNotFound. A binary .fm document
 * cannot be saved as MIF: the save reports failure.
 *
 * Strings cross the bridge as the adapter sends them: paths arrive as zero-terminated UTF-8
 * (after a UTF-8 byte order mark), and names go back base64-encoded. The property and value
 * numbers below are the ones in 013_SyveTiaTools/src/FrameMaker/Fdk/wwfdkConstants.cs.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define FE_Success 0
#define FE_NameNotFound -1
#define FV_SessionId 34
#define FP_FirstOpenDoc 26
#define FP_Language 39
#define FP_Name 46
#define FP_NextOpenDocInSession 55
#define FP_ProcessNumber 70
#define FP_VersionMajor 83
#define FP_VersionMinor 84
#define FS_FileType 9
#define FV_SaveFmtInterchange 20      /* FV_SaveFmtInterchange .. FV_SaveFmtInterchange90 are 20 .. 30 */
#define FV_SaveFmtInterchange90 30

#define SESSION_VERSION_MAJOR 17
#define LANGUAGE_ENGLISH 1
#define MAX_DOCS 64

typedef struct {
	unsigned int len;
	int fileType;
} PropVals;

typedef struct {
	unsigned int id;
	char *path;
} OpenDoc;

static OpenDoc docs[MAX_DOCS];
static unsigned int nextDocId = 1000;

static const char *plain_utf8(const unsigned char *tagged)
{
	if (tagged[0] == 0xEF && tagged[1] == 0xBB && tagged[2] == 0xBF)
		return (const char *)tagged + 3;
	return (const char *)tagged;
}

static OpenDoc *find_doc(unsigned int id)
{
	for (int i = 0; i < MAX_DOCS; i++)
		if (docs[i].path != NULL && docs[i].id == id)
			return &docs[i];
	return NULL;
}

static char *base64(const char *text)
{
	static const char table[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
	size_t length = strlen(text);
	char *out = malloc(4 * ((length + 2) / 3) + 1);
	char *p = out;
	for (size_t i = 0; i < length; i += 3) {
		unsigned int n = (unsigned char)text[i] << 16;
		if (i + 1 < length) n |= (unsigned char)text[i + 1] << 8;
		if (i + 2 < length) n |= (unsigned char)text[i + 2];
		*p++ = table[(n >> 18) & 63];
		*p++ = table[(n >> 12) & 63];
		*p++ = (i + 1 < length) ? table[(n >> 6) & 63] : '=';
		*p++ = (i + 2 < length) ? table[n & 63] : '=';
	}
	*p = '\0';
	return out;
}

static int ends_with_mif(const char *path)
{
	size_t length = strlen(path);
	return length >= 4 && strcasecmp(path + length - 4, ".mif") == 0;
}

static int copy_file(const char *from, const char *to)
{
	FILE *in = fopen(from, "rb");
	if (in == NULL)
		return 0;
	FILE *out = fopen(to, "wb");
	if (out == NULL) {
		fclose(in);
		return 0;
	}
	char buffer[65536];
	size_t count;
	int ok = 1;
	while ((count = fread(buffer, 1, sizeof buffer, in)) > 0)
		if (fwrite(buffer, 1, count, out) != count)
			ok = 0;
	fclose(in);
	if (fclose(out) != 0)
		ok = 0;
	return ok;
}

/* Session */

char *CSharp_F_ApiStartUp(void *notify)
{
	return NULL; /* attached */
}

int CSharp_F_ApiAlive(void)
{
	return 1;
}

void CSharp_F_ApiShutDown(void)
{
}

int CSharp_F_ApiGetInt(unsigned int docId, unsigned int objId, int propNum)
{
	switch (propNum) {
	case FP_VersionMajor: return SESSION_VERSION_MAJOR;
	case FP_VersionMinor: return 0;
	case FP_ProcessNumber: return (int)getpid();
	case FP_Language: return LANGUAGE_ENGLISH;
	default: return 0;
	}
}

unsigned int CSharp_F_ApiGetId(unsigned int docId, unsigned int objId, int propNum)
{
	int start;
	if (propNum == FP_FirstOpenDoc && objId == FV_SessionId) {
		start = 0;
	} else if (propNum == FP_NextOpenDocInSession) {
		start = -1;
		for (int i = 0; i < MAX_DOCS; i++)
			if (docs[i].path != NULL && docs[i].id == objId)
				start = i + 1;
		if (start < 0)
			return 0;
	} else {
		return 0;
	}
	for (int i = start; i < MAX_DOCS; i++)
		if (docs[i].path != NULL)
			return docs[i].id;
	return 0;
}

char *CSharp_F_ApiGetString(unsigned int docId, unsigned int objId, int propNum)
{
	OpenDoc *doc = find_doc(objId);
	if (propNum == FP_Name && doc != NULL)
		return base64(doc->path);
	return base64(""); /* a property without a value reads as an empty string */
}

void CSharp_F_ApiEnableUnicode(int enable)
{
}

int CSharp_F_FdeInit(void)
{
	return FE_Success;
}

unsigned int CSharp_F_FdeInitFontEncs(const char *encoding)
{
	return 0;
}

void CSharp_F_SetICUDataDir(const char *path)
{
}

char *CSharp_F_GetICUDataDir(void)
{
	return NULL;
}

/* Property lists: only the file type is kept. */

PropVals *CSharp_new_F_PropValsT(void)
{
	return calloc(1, sizeof(PropVals));
}

void CSharp_delete_F_PropValsT(PropVals *propVals)
{
	free(propVals);
}

unsigned int CSharp_get_F_PropValsT_len(PropVals *propVals)
{
	return propVals == NULL ? 0 : propVals->len;
}

void CSharp_F_PropValsT_SetProperty(PropVals *propVals, int property, int value)
{
	if (property == FS_FileType)
		propVals->fileType = value;
}

void CSharp_F_PropValsT_SetStringProperty(PropVals *propVals, int property, const char *value)
{
}

static PropVals *default_params(void)
{
	PropVals *propVals = calloc(1, sizeof(PropVals));
	propVals->len = 1;
	propVals->fileType = -1;
	return propVals;
}

PropVals *CSharp_F_ApiGetOpenDefaultParams(void)
{
	return default_params();
}

PropVals *CSharp_F_ApiGetSaveDefaultParams(void)
{
	return default_params();
}

void CSharp_F_ApiDeallocatePropVals(PropVals *propVals)
{
	free(propVals);
}

/* Documents */

unsigned int CSharp_F_ApiUTF8Open(const unsigned char *fileName, PropVals *openParams, PropVals **openReturnParams)
{
	const char *path = plain_utf8(fileName);
	if (access(path, R_OK) != 0)
		return 0;
	for (int i = 0; i < MAX_DOCS; i++) {
		if (docs[i].path == NULL) {
			docs[i].path = strdup(path);
			docs[i].id = nextDocId++;
			return docs[i].id;
		}
	}
	return 0;
}

unsigned int CSharp_F_ApiUTF8Save(unsigned int id, const unsigned char *saveAsName, PropVals *saveParams, PropVals **saveReturnParams)
{
	OpenDoc *doc = find_doc(id);
	int fileType = saveParams == NULL ? -1 : saveParams->fileType;
	/* The default type (-1) keeps the document's own format. */
	if (doc == NULL || (fileType != -1 && (fileType < FV_SaveFmtInterchange || fileType > FV_SaveFmtInterchange90)) || !ends_with_mif(doc->path))
		return 0;
	if (strcmp(doc->path, plain_utf8(saveAsName)) == 0)
		return id; /* nothing changed: the file stays as it is */
	return copy_file(doc->path, plain_utf8(saveAsName)) ? id : 0;
}

int CSharp_F_ApiClose(unsigned int id, int flags)
{
	if (id == FV_SessionId) {
		for (int i = 0; i < MAX_DOCS; i++) {
			free(docs[i].path);
			docs[i].path = NULL;
		}
		return FE_Success;
	}
	OpenDoc *doc = find_doc(id);
	if (doc == NULL)
		return FE_NameNotFound;
	free(doc->path);
	doc->path = NULL;
	return FE_Success;
}

/* Entries that report failure. Their arguments are not read, so they are declared without a
   parameter list. */

#define FAIL(type, value, name) type CSharp_##name() { return value; }
#define IGNORE(name) void CSharp_##name() { }

FAIL(int, FE_NameNotFound, F_ApiCallClient)
FAIL(int, FE_NameNotFound, F_ApiUTF8CallClient)
FAIL(int, FE_NameNotFound, F_ApiCopy)
FAIL(int, FE_NameNotFound, F_ApiDelete)
FAIL(int, FE_NameNotFound, F_ApiPaste)
FAIL(int, FE_NameNotFound, F_ApiPopClipboard)
FAIL(int, FE_NameNotFound, F_ApiRedisplay)
FAIL(int, FE_NameNotFound, F_ApiScrollToText)
FAIL(int, FE_NameNotFound, F_ApiSimpleImportFormats)
FAIL(int, FE_NameNotFound, F_ApiUpdateVariables)
FAIL(int, FE_NameNotFound, F_ApiUpdateXRefs)
FAIL(int, -1, F_PropValsT_GetProperty)
FAIL(int, 0, F_ApiGetMetric)
FAIL(int, 0, get_F_TextLocT_offset)
FAIL(unsigned int, 0, F_ApiGetObjectType)
FAIL(unsigned int, 0, F_ApiGetUniqueObject)
FAIL(unsigned int, 0, F_ApiOpen)
FAIL(unsigned int, 0, F_ApiSave)
FAIL(unsigned int, 0, get_F_StringsT_len)
FAIL(unsigned int, 0, get_F_TextLocT_objId)
FAIL(unsigned int, 0, get_F_UBytesT_len)
FAIL(void *, NULL, F_ApiGetProps)
FAIL(void *, NULL, F_ApiGetStrings)
FAIL(void *, NULL, F_ApiGetTextLoc)
FAIL(void *, NULL, F_ApiGetTextRange)
FAIL(void *, NULL, F_ApiGetUBytesByName)
FAIL(void *, NULL, get_F_PropValsT_val)
FAIL(void *, NULL, get_F_StringsT_val)
FAIL(void *, NULL, get_F_TextRangeT_beg)
FAIL(void *, NULL, get_F_TextRangeT_end)
FAIL(void *, NULL, new_F_StringsT)
FAIL(void *, NULL, new_F_TextLocT)
FAIL(void *, NULL, new_F_TextRangeT)
FAIL(void *, NULL, new_F_UBytesT)
FAIL(char *, NULL, get_F_UBytesT_val)
FAIL(char *, NULL, wwGetIndexedString)
IGNORE(F_ApiDeallocateUBytes)
IGNORE(F_ApiPushClipboard)
IGNORE(F_ApiSetInt)
IGNORE(F_ApiSetMetric)
IGNORE(F_ApiSetString)
IGNORE(F_ApiSetTextRange)
IGNORE(F_ApiUTF8SetString)
IGNORE(delete_F_StringsT)
IGNORE(delete_F_TextLocT)
IGNORE(delete_F_TextRangeT)
IGNORE(delete_F_UBytesT)
IGNORE(set_F_PropValsT_len)
IGNORE(set_F_PropValsT_val)
IGNORE(set_F_StringsT_len)
IGNORE(set_F_StringsT_val)
IGNORE(set_F_TextLocT_objId)
IGNORE(set_F_TextLocT_offset)
IGNORE(set_F_TextRangeT_beg)
IGNORE(set_F_TextRangeT_end)
IGNORE(set_F_UBytesT_len)
IGNORE(set_F_UBytesT_val)
