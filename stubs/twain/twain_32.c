/* Stand-in for the TWAIN source manager (DSM_Entry of twain_32.dll) with one source: its document on the
   glass is the image file that TWAIN_DOCUMENT names, and the file transfer copies that file as it is. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define DG_CONTROL 0x1
#define DG_IMAGE 0x2
#define DAT_CAPABILITY 0x1
#define DAT_EVENT 0x2
#define DAT_IDENTITY 0x3
#define DAT_PARENT 0x4
#define DAT_PENDINGXFERS 0x5
#define DAT_SETUPFILEXFER 0x7
#define DAT_STATUS 0x8
#define DAT_USERINTERFACE 0x9
#define DAT_IMAGEFILEXFER 0x105
#define MSG_NULL 0x0
#define MSG_GET 0x1
#define MSG_SET 0x6
#define MSG_RESET 0x7
#define MSG_XFERREADY 0x101
#define MSG_OPENDSM 0x301
#define MSG_CLOSEDSM 0x302
#define MSG_OPENDS 0x401
#define MSG_CLOSEDS 0x402
#define MSG_DISABLEDS 0x501
#define MSG_ENABLEDS 0x502
#define MSG_PROCESSEVENT 0x601
#define MSG_ENDXFER 0x701
#define TWRC_SUCCESS 0
#define TWRC_FAILURE 1
#define TWRC_DSEVENT 4
#define TWRC_NOTDSEVENT 5
#define TWRC_XFERDONE 6
#define TWCC_SUCCESS 0
#define TWCC_BADPROTOCOL 9
#define TWCC_SEQERROR 11
#define TWCC_CAPUNSUPPORTED 13
#define TWCC_FILENOTFOUND 18
#define TWCC_FILEWRITEERROR 22
#define TWCC_NOMEDIA 29
#define ICAP_XFERMECH 0x103
#define TWON_ONEVALUE 5
#define TWSX_FILE 1

#pragma pack(push, 2)
typedef struct { uint16_t MajorNum, MinorNum, Language, Country; char Info[34]; } TW_VERSION;
typedef struct {
	uint32_t Id; TW_VERSION Version; uint16_t ProtocolMajor, ProtocolMinor; uint32_t SupportedGroups;
	char Manufacturer[34], ProductFamily[34], ProductName[34];
} TW_IDENTITY;
typedef struct { uint16_t Cap, ConType; void *hContainer; } TW_CAPABILITY;
typedef struct { uint16_t ItemType; uint32_t Item; } TW_ONEVALUE;
typedef struct { uint16_t ShowUI, ModalUI; void *hParent; } TW_USERINTERFACE;
typedef struct { void *pEvent; uint16_t TWMessage; } TW_EVENT;
typedef struct { uint16_t Count; uint32_t EOJ; } TW_PENDINGXFERS;
typedef struct { char FileName[256]; uint16_t Format; int16_t VRefNum; } TW_SETUPFILEXFER;
typedef struct { uint16_t ConditionCode, Reserved; } TW_STATUS;
#pragma pack(pop)

static int state = 2;           /* TWAIN state: 2 loaded, 3 manager open, 4 source open, 5 enabled, 6 ready, 7 done */
static uint16_t condition;      /* condition code of the last failure, read by DAT_STATUS */
static uint16_t pending;        /* pages left to transfer */
static int fileMech;            /* ICAP_XFERMECH was set to TWSX_FILE */
static char document[4096];     /* TWAIN_DOCUMENT when the source was enabled */
static char target[256];        /* the name set by DAT_SETUPFILEXFER */

static uint16_t fail(uint16_t cc) {
	condition = cc;
	return TWRC_FAILURE;
}

/* Copies the document to the target file; returns a condition code. */
static uint16_t copy_document(void) {
	char buf[8192];
	size_t n;
	FILE *in = fopen(document, "rb"), *out;
	if (!in)
		return TWCC_FILENOTFOUND;
	out = fopen(target, "wb");
	if (!out) {
		fclose(in);
		return TWCC_FILEWRITEERROR;
	}
	while ((n = fread(buf, 1, sizeof buf, in)) > 0)
		if (fwrite(buf, 1, n, out) != n)
			break;
	fclose(in);
	return fclose(out) == 0 && n == 0 ? TWCC_SUCCESS : TWCC_FILEWRITEERROR;
}

#define IS(g, d, m) (dg == (g) && dat == (d) && msg == (m))

uint16_t DSM_Entry(TW_IDENTITY *origin, TW_IDENTITY *dest, uint32_t dg, uint16_t dat, uint16_t msg, void *data) {
	(void)dest;
	if (IS(DG_CONTROL, DAT_STATUS, MSG_GET)) {
		((TW_STATUS *)data)->ConditionCode = condition;
		((TW_STATUS *)data)->Reserved = 0;
		condition = TWCC_SUCCESS;
		return TWRC_SUCCESS;
	}
	if (IS(DG_CONTROL, DAT_PARENT, MSG_OPENDSM)) {
		if (state != 2)
			return fail(TWCC_SEQERROR);
		origin->Id = 1;
		state = 3;
		return TWRC_SUCCESS;
	}
	if (IS(DG_CONTROL, DAT_PARENT, MSG_CLOSEDSM)) {
		if (state != 3)
			return fail(TWCC_SEQERROR);
		state = 2;
		return TWRC_SUCCESS;
	}
	if (IS(DG_CONTROL, DAT_IDENTITY, MSG_OPENDS)) {
		TW_IDENTITY *id = data;
		if (state != 3)
			return fail(TWCC_SEQERROR);
		memset(id, 0, sizeof *id);
		id->Id = 2;
		id->Version.MajorNum = 1;
		strcpy(id->Version.Info, "1.0");
		id->ProtocolMajor = 1;
		id->ProtocolMinor = 9;
		id->SupportedGroups = DG_CONTROL | DG_IMAGE;
		strcpy(id->Manufacturer, "stubs/twain");
		strcpy(id->ProductFamily, "Document file");
		strcpy(id->ProductName, "TWAIN_DOCUMENT");
		fileMech = 0;
		state = 4;
		return TWRC_SUCCESS;
	}
	if (IS(DG_CONTROL, DAT_IDENTITY, MSG_CLOSEDS)) {
		if (state != 4)
			return fail(TWCC_SEQERROR);
		state = 3;
		return TWRC_SUCCESS;
	}
	if (IS(DG_CONTROL, DAT_CAPABILITY, MSG_SET)) {
		TW_CAPABILITY *cap = data;
		if (state != 4)
			return fail(TWCC_SEQERROR);
		if (cap->Cap != ICAP_XFERMECH || cap->ConType != TWON_ONEVALUE)
			return fail(TWCC_CAPUNSUPPORTED);
		fileMech = ((TW_ONEVALUE *)cap->hContainer)->Item == TWSX_FILE;
		return TWRC_SUCCESS;
	}
	if (IS(DG_CONTROL, DAT_USERINTERFACE, MSG_ENABLEDS)) {
		const char *doc = getenv("TWAIN_DOCUMENT");
		if (state != 4)
			return fail(TWCC_SEQERROR);
		if (!doc || !*doc)
			return fail(TWCC_NOMEDIA);
		snprintf(document, sizeof document, "%s", doc);
		pending = 1;
		state = 5;
		return TWRC_SUCCESS;
	}
	if (IS(DG_CONTROL, DAT_USERINTERFACE, MSG_DISABLEDS)) {
		if (state != 5)
			return fail(TWCC_SEQERROR);
		state = 4;
		return TWRC_SUCCESS;
	}
	if (IS(DG_CONTROL, DAT_EVENT, MSG_PROCESSEVENT)) {
		TW_EVENT *ev = data;
		if (state < 5)
			return fail(TWCC_SEQERROR);
		ev->TWMessage = MSG_NULL;
		if (state != 5 || pending == 0)
			return TWRC_NOTDSEVENT;
		ev->TWMessage = MSG_XFERREADY;
		state = 6;
		return TWRC_DSEVENT;
	}
	if (IS(DG_CONTROL, DAT_SETUPFILEXFER, MSG_SET)) {
		if (state < 4 || state > 6)
			return fail(TWCC_SEQERROR);
		snprintf(target, sizeof target, "%s", ((TW_SETUPFILEXFER *)data)->FileName);
		return TWRC_SUCCESS;
	}
	if (IS(DG_IMAGE, DAT_IMAGEFILEXFER, MSG_GET)) {
		uint16_t cc;
		if (state != 6 || !fileMech)
			return fail(TWCC_SEQERROR);
		cc = copy_document();
		if (cc != TWCC_SUCCESS)
			return fail(cc);
		state = 7;
		return TWRC_XFERDONE;
	}
	if (IS(DG_CONTROL, DAT_PENDINGXFERS, MSG_ENDXFER)) {
		TW_PENDINGXFERS *px = data;
		if (state != 6 && state != 7)
			return fail(TWCC_SEQERROR);
		pending--;
		px->Count = pending;
		px->EOJ = 0;
		state = pending ? 6 : 5;
		return TWRC_SUCCESS;
	}
	if (IS(DG_CONTROL, DAT_PENDINGXFERS, MSG_RESET)) {
		TW_PENDINGXFERS *px = data;
		if (state != 6)
			return fail(TWCC_SEQERROR);
		pending = 0;
		px->Count = 0;
		px->EOJ = 0;
		state = 5;
		return TWRC_SUCCESS;
	}
	return fail(TWCC_BADPROTOCOL);
}
