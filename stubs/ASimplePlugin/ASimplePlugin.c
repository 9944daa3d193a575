/* Stand-in for the studio's Steam plugin (ASimplePlugin, a Steamworks wrapper) that the game loads with DllImport.
 * There is no Steam service here: SteamInit always answers 1 (no connection), so the game's licence check refuses.
 * What lies behind that check works on this machine: the save game is a file, leaderboards are ranked rows of
 * what was written, unlocked achievements and the overlays shown are recorded. The files live in $ASIMPLEPLUGIN_DIR,
 * or else in the folder the game runs from; the user is $USER. The overlays close at once; callbacks do nothing. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_ROWS 4096
#define NAME_LEN 64

typedef struct { int board; int score; int stars; char name[NAME_LEN]; } Row;

static Row rows[MAX_ROWS];
static int numRows;
static Row *readRows[MAX_ROWS];
static int numReadRows;
static int readTotal;

static void path(char *out, size_t size, const char *file)
{
	const char *dir = getenv("ASIMPLEPLUGIN_DIR");
	snprintf(out, size, "%s/%s", dir && *dir ? dir : ".", file);
}

static const char *user(void)
{
	const char *name = getenv("USER");
	return name && *name ? name : "Player";
}

int SteamInit(void) { return 1; }
int SteamClose(void) { return 0; }
int SteamRunCallbacks(void) { return 0; }
int SteamMustExitGame(void) { return 0; }
int SteamIsOverlayActivated(void) { return 0; }

/* overlays.txt: one line an overlay shown, what it shows. */
static void overlay(const char *what)
{
	char file[4096];
	path(file, sizeof file, "overlays.txt");
	FILE *f = fopen(file, "a");
	if (f) { fprintf(f, "%s\n", what); fclose(f); }
}

void SteamShowAchievementsOverlay(void) { overlay("achievements"); }

/* 0 English, 1 French, 2 Italian, 3 German, 4 Spanish: the machine's language. */
int SteamGetLanguage(void)
{
	const char *lang = getenv("LANG");
	if (!lang) return 0;
	if (!strncmp(lang, "fr", 2)) return 1;
	if (!strncmp(lang, "it", 2)) return 2;
	if (!strncmp(lang, "de", 2)) return 3;
	if (!strncmp(lang, "es", 2)) return 4;
	return 0;
}

/* ---- save game ---- */

int SteamWriteSavegame(const char *data, int length)
{
	char file[4096];
	path(file, sizeof file, "savegame.txt");
	FILE *f = fopen(file, "wb");
	if (!f) return 0;
	int ok = fwrite(data, 1, (size_t)length, f) == (size_t)length;
	return fclose(f) == 0 && ok;
}

/* The number of bytes read into buffer (at most size - 1, then a NUL), 0 when there is no save. */
int SteamReadSavegame(char *buffer, int size)
{
	char file[4096];
	path(file, sizeof file, "savegame.txt");
	FILE *f = fopen(file, "rb");
	if (!f) return 0;
	int n = (int)fread(buffer, 1, (size_t)(size - 1), f);
	buffer[n] = 0;
	fclose(f);
	return n;
}

/* ---- achievements ---- */

void SteamSAAInit(void) { }

void SteamSAAUnlockAchievement(int id)
{
	char file[4096], line[32];
	path(file, sizeof file, "achievements.txt");
	FILE *f = fopen(file, "r");
	if (f)
	{
		while (fgets(line, sizeof line, f))
			if (atoi(line) == id) { fclose(f); return; }
		fclose(f);
	}
	f = fopen(file, "a");
	if (f) { fprintf(f, "%d\n", id); fclose(f); }
}

/* ---- leaderboards: one row a board and user, its best score ---- */

static void load(void)
{
	char file[4096];
	path(file, sizeof file, "leaderboards.txt");
	numRows = 0;
	FILE *f = fopen(file, "r");
	if (!f) return;
	while (numRows < MAX_ROWS && fscanf(f, "%d %d %d %63s", &rows[numRows].board, &rows[numRows].score, &rows[numRows].stars, rows[numRows].name) == 4)
		numRows++;
	fclose(f);
}

static void store(void)
{
	char file[4096];
	path(file, sizeof file, "leaderboards.txt");
	FILE *f = fopen(file, "w");
	if (!f) return;
	for (int i = 0; i < numRows; i++)
		fprintf(f, "%d %d %d %s\n", rows[i].board, rows[i].score, rows[i].stars, rows[i].name);
	fclose(f);
}

void SteamLBInit(void) { load(); }
int SteamLBAreFoundAll(void) { return 1; }
int SteamLBIsSearchStopped(void) { return 0; }
int SteamLBGetFirstNotFound(void) { return -1; }
int SteamLBIsWaitingForReadedData(void) { return 0; }

void SteamLBUpdate(int board, int score, int stars)
{
	load();
	for (int i = 0; i < numRows; i++)
	{
		if (rows[i].board == board && !strcmp(rows[i].name, user()))
		{
			if (score > rows[i].score) { rows[i].score = score; rows[i].stars = stars; store(); }
			return;
		}
	}
	if (numRows == MAX_ROWS) return;
	rows[numRows].board = board;
	rows[numRows].score = score;
	rows[numRows].stars = stars;
	snprintf(rows[numRows].name, NAME_LEN, "%s", user());
	numRows++;
	store();
}

/* The board's rows best first (ties keep the order they were written in). */
static int ranked(int board, Row **out)
{
	int n = 0;
	load();
	for (int i = 0; i < numRows; i++)
	{
		if (rows[i].board != board) continue;
		int j = n++;
		while (j > 0 && out[j - 1]->score < rows[i].score) { out[j] = out[j - 1]; j--; }
		out[j] = &rows[i];
	}
	return n;
}

static int userIndex(Row **list, int n)
{
	for (int i = 0; i < n; i++)
		if (!strcmp(list[i]->name, user())) return i;
	return -1;
}

static Row *all[MAX_ROWS];

/* Request 0 global (from rank offset, 1 the first), 1 around the user (offset rows from him), 2 friends and
 * 3 users (here only the user himself). */
void SteamLBRequest(int board, int request, int maxRows, long long offset)
{
	int n = ranked(board, all), first = 0, me = userIndex(all, n);
	readTotal = n;
	numReadRows = 0;
	if (request >= 2)
	{
		if (me >= 0 && maxRows > 0) { readRows[0] = all[me]; numReadRows = 1; }
		return;
	}
	if (request == 1)
		first = me < 0 ? n : me + (int)offset;
	else
		first = offset > 0 ? (int)offset - 1 : 0;
	if (first < 0) first = 0;
	for (int i = first; i < n && numReadRows < maxRows; i++)
		readRows[numReadRows++] = all[i];
}

void SteamLBRequestCurrentUser(int board)
{
	SteamLBRequest(board, 3, 1, 0);
}

long long SteamLBGet_Readed_Num_Rows(void) { return numReadRows; }
long long SteamLBGet_Total_Num_Rows(void) { return readTotal; }

static Row *readRow(int row) { return row >= 0 && row < numReadRows ? readRows[row] : NULL; }

int SteamLBGet_Readed_Row_Rank(int row)
{
	Row *r = readRow(row);
	if (!r) return 0;
	int n = ranked(r->board, all);
	for (int i = 0; i < n; i++)
		if (all[i] == r) return i + 1;
	return 0;
}

int SteamLBGet_Readed_Row_Score(int row) { Row *r = readRow(row); return r ? r->score : 0; }
int SteamLBGet_Readed_Row_NumStars(int row) { Row *r = readRow(row); return r ? r->stars : 0; }

char SteamLBGet_Readed_Row_GamerTagNameChar(int row, int index)
{
	Row *r = readRow(row);
	return r && index >= 0 && index < (int)strlen(r->name) ? r->name[index] : 0;
}

int SteamAreRowDataFromPlayer(int row)
{
	Row *r = readRow(row);
	return r && !strcmp(r->name, user());
}

/* The gamer card of a row read. */
void SteamShowRowPlayerOverlay(int row)
{
	Row *r = readRow(row);
	if (r) overlay(r->name);
}
