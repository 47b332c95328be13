/*
 * Stand-in for the Windows Installer library (msi.dll) under Mono: only MsiQueryProductState and
 * MsiGetProductInfo, the functions the installer calls, exported under their Unicode names (MsiQueryProductStateW,
 * MsiGetProductInfoW), which Mono probes for CharSet.Unicode imports; named libmsi.so, Mono finds it for
 * "msi.dll" beside the calling assembly without a dllmap. There is no Windows Installer here; a product
 * counts as installed when the msiexec stand-in (msiexec.cs beside this file) has registered it the
 * way Windows Installer does, as a key named by its product code under
 * HKLM\SOFTWARE[\Wow6432Node]\Microsoft\Windows\CurrentVersion\Uninstall with WindowsInstaller = 1.
 * Those keys are read from Mono's emulated registry: the folder given by MONO_REGISTRY_PATH, else
 * <Mono's configuration folder>/mono/registry (the rule Mono's Microsoft.Win32.Registry follows),
 * LocalMachine/<key path in lower case>/values.xml.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t WCHAR;

#define ERROR_SUCCESS 0
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_UNKNOWN_PRODUCT 1605
#define ERROR_UNKNOWN_PROPERTY 1608
#define ERROR_BAD_CONFIGURATION 1610

#define INSTALLSTATE_INVALIDARG (-2)
#define INSTALLSTATE_UNKNOWN (-1)
#define INSTALLSTATE_DEFAULT 5

/* The two views a product's uninstall key can be in: 64-bit products, then 32-bit ones on a 64-bit OS. */
static const char *uninstall_paths[] = {
    "software/microsoft/windows/currentversion/uninstall/",
    "software/wow6432node/microsoft/windows/currentversion/uninstall/",
};

/* INSTALLPROPERTY_* names the callers ask for, and the uninstall value Windows Installer keeps each in. */
static const char *properties[][2] = {
    { "VersionString", "DisplayVersion" },
    { "InstallDate", "InstallDate" },
    { "InstallLocation", "InstallLocation" },
};

/* Mono's machine registry folder. */
static void registry_root(char *buf, size_t size)
{
    const char *env = getenv("MONO_REGISTRY_PATH");
    if (env != NULL && *env != '\0') {
        snprintf(buf, size, "%s", env);
        return;
    }
    const char *(*get_config_dir)(void) = (const char *(*)(void))dlsym(RTLD_DEFAULT, "mono_get_config_dir");
    snprintf(buf, size, "%s/mono/registry", get_config_dir != NULL ? get_config_dir() : "/etc");
}

/* UTF-16 product code to lower-case ASCII; 0 unless it has the {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX} form. */
static int product_code(const WCHAR *product, char out[39])
{
    int i;
    if (product == NULL)
        return 0;
    for (i = 0; i < 38; i++) {
        WCHAR c = product[i];
        if (c == 0 || c > 127)
            return 0;
        if (i == 0 ? c != '{' : i == 37 ? c != '}' : (i == 9 || i == 14 || i == 19 || i == 24) ? c != '-'
            : !((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F')))
            return 0;
        out[i] = (c >= 'A' && c <= 'Z') ? (char)(c + 32) : (char)c;
    }
    out[38] = '\0';
    return product[38] == 0;
}

static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    char *text = NULL;
    size_t len = 0, n;
    char chunk[4096];
    if (f == NULL)
        return NULL;
    while ((n = fread(chunk, 1, sizeof chunk, f)) > 0) {
        char *grown = realloc(text, len + n + 1);
        if (grown == NULL) {
            free(text);
            fclose(f);
            return NULL;
        }
        text = grown;
        memcpy(text + len, chunk, n);
        len += n;
    }
    fclose(f);
    if (text == NULL)
        text = calloc(1, 1);
    else
        text[len] = '\0';
    return text;
}

/* values.xml of the product's uninstall key registered by Windows Installer, or NULL. */
static char *product_values(const char *code)
{
    char root[4096], path[4608];
    size_t i;
    registry_root(root, sizeof root);
    for (i = 0; i < sizeof uninstall_paths / sizeof uninstall_paths[0]; i++) {
        snprintf(path, sizeof path, "%s/LocalMachine/%s%s/values.xml", root, uninstall_paths[i], code);
        char *values = read_file(path);
        if (values == NULL)
            continue;
        if (strstr(values, "<value name=\"WindowsInstaller\"\ntype=\"int\">1</value>") != NULL
            || strstr(values, "<value name=\"WindowsInstaller\" type=\"int\">1</value>") != NULL)
            return values;
        free(values);
    }
    return NULL;
}

/* The text of a string value in values.xml (still XML-escaped, inside the document), with its length. */
static const char *find_value(const char *values, const char *name, size_t *len)
{
    char head[256];
    const char *p, *end;
    snprintf(head, sizeof head, "<value name=\"%s\"", name);
    p = strstr(values, head);
    if (p == NULL)
        return NULL;
    p += strlen(head);
    while (*p == ' ' || *p == '\n' || *p == '\r' || *p == '\t')
        p++;
    if (strncmp(p, "type=\"string\">", 14) != 0 && strncmp(p, "type=\"expand\">", 14) != 0)
        return NULL;
    p += 14;
    end = strstr(p, "</value>");
    if (end == NULL)
        return NULL;
    *len = (size_t)(end - p);
    return p;
}

/* XML-unescapes and decodes UTF-8 text into UTF-16; returns the number of UTF-16 units (out may be NULL). */
static size_t decode(const char *text, size_t len, WCHAR *out)
{
    static const char *entities[][2] = { { "&lt;", "<" }, { "&gt;", ">" }, { "&amp;", "&" }, { "&quot;", "\"" }, { "&apos;", "'" } };
    size_t i = 0, n = 0, e;
    while (i < len) {
        uint32_t cp;
        unsigned char c = (unsigned char)text[i];
        for (e = 0; c == '&' && e < 5; e++) {
            size_t el = strlen(entities[e][0]);
            if (i + el <= len && strncmp(text + i, entities[e][0], el) == 0) {
                c = (unsigned char)entities[e][1][0];
                i += el - 1;
                break;
            }
        }
        if (c < 0x80) {
            cp = c;
            i += 1;
        } else if ((c & 0xE0) == 0xC0 && i + 1 < len) {
            cp = ((c & 0x1Fu) << 6) | (text[i + 1] & 0x3Fu);
            i += 2;
        } else if ((c & 0xF0) == 0xE0 && i + 2 < len) {
            cp = ((c & 0x0Fu) << 12) | ((text[i + 1] & 0x3Fu) << 6) | (text[i + 2] & 0x3Fu);
            i += 3;
        } else if ((c & 0xF8) == 0xF0 && i + 3 < len) {
            cp = ((c & 0x07u) << 18) | ((text[i + 1] & 0x3Fu) << 12) | ((text[i + 2] & 0x3Fu) << 6) | (text[i + 3] & 0x3Fu);
            i += 4;
        } else {
            cp = 0xFFFD;
            i += 1;
        }
        if (cp >= 0x10000) {
            if (out != NULL) {
                out[n] = (WCHAR)(0xD800 + ((cp - 0x10000) >> 10));
                out[n + 1] = (WCHAR)(0xDC00 + ((cp - 0x10000) & 0x3FF));
            }
            n += 2;
        } else {
            if (out != NULL)
                out[n] = (WCHAR)cp;
            n += 1;
        }
    }
    return n;
}

/* INSTALLSTATE_DEFAULT for a registered product, INSTALLSTATE_UNKNOWN for another, INSTALLSTATE_INVALIDARG
 * for a string that is no product code. */
int MsiQueryProductStateW(const WCHAR *szProduct)
{
    char code[39];
    char *values;
    if (!product_code(szProduct, code))
        return INSTALLSTATE_INVALIDARG;
    values = product_values(code);
    if (values == NULL)
        return INSTALLSTATE_UNKNOWN;
    free(values);
    return INSTALLSTATE_DEFAULT;
}

/* Copies a product property into lpValueBuf (pcchValueBuf: its size in characters with the terminator;
 * on return the value's length without it). ERROR_MORE_DATA when it does not fit. */
unsigned int MsiGetProductInfoW(const WCHAR *szProduct, const WCHAR *szProperty, WCHAR *lpValueBuf, unsigned int *pcchValueBuf)
{
    char code[39], property[64];
    const char *value_name = NULL, *text;
    char *values;
    size_t i, len, units;
    unsigned int result;

    if (!product_code(szProduct, code) || szProperty == NULL || (lpValueBuf != NULL && pcchValueBuf == NULL))
        return ERROR_INVALID_PARAMETER;
    for (i = 0; i < sizeof property - 1 && szProperty[i] != 0; i++)
        property[i] = szProperty[i] < 128 ? (char)szProperty[i] : '?';
    property[i] = '\0';
    values = product_values(code);
    if (values == NULL)
        return ERROR_UNKNOWN_PRODUCT;
    for (i = 0; i < sizeof properties / sizeof properties[0]; i++)
        if (szProperty[strlen(property)] == 0 && strcmp(property, properties[i][0]) == 0)
            value_name = properties[i][1];
    text = value_name != NULL ? find_value(values, value_name, &len) : NULL;
    if (text == NULL) {
        free(values);
        return ERROR_UNKNOWN_PROPERTY;
    }
    units = decode(text, len, NULL);
    result = ERROR_SUCCESS;
    if (lpValueBuf != NULL) {
        if (units + 1 > *pcchValueBuf) {
            if (*pcchValueBuf > 0)
                lpValueBuf[0] = 0;
            result = ERROR_MORE_DATA;
        } else {
            decode(text, len, lpValueBuf);
            lpValueBuf[units] = 0;
        }
    }
    if (pcchValueBuf != NULL)
        *pcchValueBuf = (unsigned int)units;
    free(values);
    return result;
}
