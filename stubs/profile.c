/*
 * Stand-in for the two Windows profile functions that IniFile calls from kernel32.dll, for
 * running under Mono on Linux. Loaded with LD_PRELOAD, its symbols answer Mono's kernel32.dll
 * mapping. Only what IniFile uses: read a key of a section, with the default when the file,
 * section or key is missing and a matching pair of quotes stripped; write a key, creating the
 * file and the section or replacing the key. The backslash in the path is left to winpath.c.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define LINE_SIZE 4096

static char *trim(char *s)
{
    char *end;
    while (*s == ' ' || *s == '\t')
        s++;
    end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n'))
        *--end = '\0';
    return s;
}

/* Returns the section name when line is a section header, else NULL. */
static char *section_of(char *line)
{
    char *s = trim(line), *close;
    if (*s != '[' || !(close = strchr(s, ']')))
        return NULL;
    *close = '\0';
    return trim(s + 1);
}

/* Splits "key=value"; returns the key, or NULL when line has no '='. */
static char *key_of(char *line, char **value)
{
    char *eq = strchr(line, '=');
    if (!eq)
        return NULL;
    *eq = '\0';
    *value = trim(eq + 1);
    return trim(line);
}

static int copy_out(const char *value, char *out, int size)
{
    int len = (int)strlen(value);
    if (size <= 0)
        return 0;
    if (len > size - 1)
        len = size - 1;
    memcpy(out, value, len);
    out[len] = '\0';
    return len;
}

int GetPrivateProfileString(const char *app, const char *key, const char *def,
                            char *out, int size, const char *file)
{
    char line[LINE_SIZE], *name, *value;
    int in_section = 0;
    FILE *f = fopen(file, "r");

    if (f) {
        while (fgets(line, sizeof line, f)) {
            char copy[LINE_SIZE];
            strcpy(copy, line);
            if ((name = section_of(copy))) {
                in_section = strcasecmp(name, app) == 0;
            } else if (in_section && (name = key_of(line, &value)) && strcasecmp(name, key) == 0) {
                size_t len = strlen(value);
                fclose(f);
                if (len >= 2 && (value[0] == '"' || value[0] == '\'') && value[len - 1] == value[0]) {
                    value[len - 1] = '\0';
                    value++;
                }
                return copy_out(value, out, size);
            }
        }
        fclose(f);
    }
    return copy_out(def ? def : "", out, size);
}

int WritePrivateProfileString(const char *app, const char *key, const char *value, const char *file)
{
    char line[LINE_SIZE], *name, *ignored;
    char *text = NULL;
    size_t text_len = 0;
    int in_section = 0, section_found = 0, written = 0;
    FILE *f, *mem = open_memstream(&text, &text_len);

    f = fopen(file, "r");
    while (f && fgets(line, sizeof line, f)) {
        char copy[LINE_SIZE];
        strcpy(copy, line);
        if ((name = section_of(copy))) {
            if (in_section && !written) {
                fprintf(mem, "%s=%s\n", key, value);
                written = 1;
            }
            in_section = strcasecmp(name, app) == 0;
            section_found |= in_section;
        } else if (in_section) {
            strcpy(copy, line);
            if ((name = key_of(copy, &ignored)) && strcasecmp(name, key) == 0) {
                if (!written)
                    fprintf(mem, "%s=%s\n", key, value);
                written = 1;
                continue;
            }
        }
        fputs(line, mem);
        if (line[strlen(line) - 1] != '\n')
            fputc('\n', mem);
    }
    if (f)
        fclose(f);
    if (!written) {
        if (!section_found)
            fprintf(mem, "[%s]\n", app);
        fprintf(mem, "%s=%s\n", key, value);
    }
    fclose(mem);

    f = fopen(file, "w");
    if (f) {
        fwrite(text, 1, text_len, f);
        fclose(f);
    }
    free(text);
    return f != NULL;
}
