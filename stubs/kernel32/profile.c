/* Stand-in for kernel32's INI profile functions, which Mono on Linux lacks: the four that IniFile
 * calls, with the Win32 return values its buffer loops rely on. Section and key names match
 * without case; lines are kept as they are, and a changed file keeps its other lines and its line ends. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

typedef struct { char **lines; int count; const char *eol; } ini_t;

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s)) s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = '\0';
    return s;
}

static int blank(const char *line)
{
    while (isspace((unsigned char)*line)) line++;
    return *line == '\0';
}

static int load(const char *file, ini_t *ini)
{
    FILE *f = fopen(file, "rb");
    char buf[4096];
    ini->lines = NULL; ini->count = 0; ini->eol = "\r\n";
    if (!f) return 0;
    while (fgets(buf, sizeof buf, f)) {
        if (ini->count == 0 && strchr(buf, '\n') && !strchr(buf, '\r')) ini->eol = "\n";
        buf[strcspn(buf, "\r\n")] = '\0';
        ini->lines = realloc(ini->lines, sizeof(char *) * (ini->count + 1));
        ini->lines[ini->count++] = strdup(buf);
    }
    fclose(f);
    return 1;
}

static void release(ini_t *ini)
{
    int i;
    for (i = 0; i < ini->count; i++) free(ini->lines[i]);
    free(ini->lines);
}

/* The section's name when the line is a header ("[name]"), copied to name; else 0. */
static int header(const char *line, char *name, size_t size)
{
    char copy[4096], *t, *close;
    strncpy(copy, line, sizeof copy - 1); copy[sizeof copy - 1] = '\0';
    t = trim(copy);
    if (*t != '[' || !(close = strchr(t, ']'))) return 0;
    *close = '\0';
    strncpy(name, t + 1, size - 1); name[size - 1] = '\0';
    return 1;
}

/* First line of the section's content (after its header), or -1; *end is one past its last line. */
static int find_section(ini_t *ini, const char *section, int *end)
{
    char name[4096];
    int i, start = -1;
    for (i = 0; i < ini->count; i++) {
        if (header(ini->lines[i], name, sizeof name)) {
            if (start >= 0) break;
            if (strcasecmp(name, section) == 0) start = i + 1;
        }
    }
    *end = i;
    return start;
}

/* The line's value when its key is the given one, else NULL. */
static char *key_value(const char *line, const char *key, char *copy, size_t size)
{
    char *eq;
    strncpy(copy, line, size - 1); copy[size - 1] = '\0';
    if (!(eq = strchr(copy, '='))) return NULL;
    *eq = '\0';
    if (strcasecmp(trim(copy), key) != 0) return NULL;
    return trim(eq + 1);
}

/* Copies a list of strings, each NUL-ended, plus a final NUL; returns nSize - 2 when cut off. */
static int copy_list(char **items, int count, char *buffer, int size)
{
    int pos = 0, i;
    if (size <= 0) return 0;
    for (i = 0; i < count; i++) {
        int len = (int)strlen(items[i]);
        if (pos + len + 2 > size) {
            int room = size - 2 - pos;
            if (room > 0) { memcpy(buffer + pos, items[i], room); pos += room; }
            if (size >= 2) { buffer[size - 2] = '\0'; buffer[size - 1] = '\0'; }
            else buffer[0] = '\0';
            return size >= 2 ? size - 2 : 0;
        }
        memcpy(buffer + pos, items[i], len + 1);
        pos += len + 1;
    }
    buffer[pos] = '\0';
    return pos;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buffer, int size, const char *file)
{
    ini_t ini;
    char copy[4096];
    const char *value = def ? def : "";
    int start, end, i, len;
    if (size <= 0) return 0;
    load(file, &ini);
    start = find_section(&ini, section, &end);
    for (i = start; start >= 0 && i < end; i++) {
        char *v = key_value(ini.lines[i], key, copy, sizeof copy);
        if (v) {
            len = (int)strlen(v);
            if (len >= 2 && (v[0] == '"' || v[0] == '\'') && v[len - 1] == v[0]) { v[len - 1] = '\0'; v++; }
            value = v;
            break;
        }
    }
    len = (int)strlen(value);
    if (len > size - 1) len = size - 1;
    memcpy(buffer, value, len);
    buffer[len] = '\0';
    release(&ini);
    return len;
}

int GetPrivateProfileSectionNamesA(char *buffer, int size, const char *file)
{
    ini_t ini;
    char name[4096];
    char **names;
    int count = 0, i, result;
    load(file, &ini);
    names = malloc(sizeof(char *) * (ini.count + 1));
    for (i = 0; i < ini.count; i++)
        if (header(ini.lines[i], name, sizeof name)) names[count++] = strdup(name);
    result = copy_list(names, count, buffer, size);
    for (i = 0; i < count; i++) free(names[i]);
    free(names);
    release(&ini);
    return result;
}

int GetPrivateProfileSectionA(const char *section, char *buffer, int size, const char *file)
{
    ini_t ini;
    char **lines;
    int start, end, i, count = 0, result;
    load(file, &ini);
    start = find_section(&ini, section, &end);
    lines = malloc(sizeof(char *) * (ini.count + 1));
    for (i = start; start >= 0 && i < end; i++)
        if (!blank(ini.lines[i])) lines[count++] = ini.lines[i];
    result = copy_list(lines, count, buffer, size);
    free(lines);
    release(&ini);
    return result;
}

/* Sets key=value in the section (adds the key, or the section, when missing); a NULL value
 * removes the key, a NULL key the whole section. Nonzero on success. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    ini_t ini;
    char copy[4096], *line = NULL;
    int start, end, i, at = -1, remove_from = -1, remove_to = -1;
    FILE *f;
    if (!section || !file) return 0;
    load(file, &ini);
    start = find_section(&ini, section, &end);
    if (start >= 0 && !key) { remove_from = start - 1; remove_to = end; }
    for (i = start; start >= 0 && key && i < end; i++)
        if (key_value(ini.lines[i], key, copy, sizeof copy)) { at = i; break; }
    if (key && value) {
        line = malloc(strlen(key) + strlen(value) + 2);
        sprintf(line, "%s=%s", key, value);
    }
    if (!(f = fopen(file, "wb"))) { free(line); release(&ini); return 0; }
    if (start < 0 && line) {
        for (i = 0; i < ini.count; i++) fprintf(f, "%s%s", ini.lines[i], ini.eol);
        fprintf(f, "[%s]%s%s%s", section, ini.eol, line, ini.eol);
    } else {
        int last = end;
        while (line && at < 0 && last > start && blank(ini.lines[last - 1])) last--;
        for (i = 0; i < ini.count; i++) {
            if (i >= remove_from && i < remove_to) continue;
            if (i == at) { if (line) fprintf(f, "%s%s", line, ini.eol); continue; }
            if (line && at < 0 && i == last) fprintf(f, "%s%s", line, ini.eol);
            fprintf(f, "%s%s", ini.lines[i], ini.eol);
        }
        if (line && at < 0 && last == ini.count) fprintf(f, "%s%s", line, ini.eol);
    }
    fclose(f);
    free(line);
    release(&ini);
    return 1;
}
