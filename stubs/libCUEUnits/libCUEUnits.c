/*
 * Stand-in for libCUEUnits, the native units library, which can't be had here: a small working
 * replacement for the functions that CUEUnitsViaPInvoke calls. It loads its units, quantity types
 * and unit systems from units.txt in the folder given to unitsInitializeDir. Every function
 * returns 1 on success and 0 on failure.
 */
#include <ctype.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NDIMS 10
#define MAX_STRING_LENGTH 1024
#define NAME_LENGTH 64
#define UNITS_LENGTH 128
#define MAX_UNITS 256
#define MAX_QUANTITIES 64
#define MAX_COMMON 16
#define MAX_SYSTEMS 32

/* A unit: value in SI = value * factor + offset; dimensions in Dimension's order. */
typedef struct { char name[NAME_LENGTH]; double factor, offset; float dims[NDIMS]; } Unit;
typedef struct { char name[NAME_LENGTH]; float dims[NDIMS]; int ncommon; char common[MAX_COMMON][UNITS_LENGTH]; } Quantity;
/* A unit system: the units for each quantity type, by the quantity type's index. */
typedef struct { char name[NAME_LENGTH]; char units[MAX_QUANTITIES][UNITS_LENGTH]; } UnitSystem;

static Unit units[MAX_UNITS];
static Quantity quantities[MAX_QUANTITIES];
static UnitSystem systems[MAX_SYSTEMS];
static int nunits, nquantities, nsystems, loaded;
static char pref[NAME_LENGTH];

static Unit *findUnit(const char *name)
{
    for (int i = 0; i < nunits; i++)
        if (strcmp(units[i].name, name) == 0)
            return &units[i];
    return NULL;
}

static int findQuantity(const char *name)
{
    for (int i = 0; i < nquantities; i++)
        if (strcmp(quantities[i].name, name) == 0)
            return i;
    return -1;
}

static UnitSystem *findSystem(const char *name)
{
    for (int i = 0; i < nsystems; i++)
        if (strcmp(systems[i].name, name) == 0)
            return &systems[i];
    return NULL;
}

static int sameDims(const float *a, const float *b)
{
    for (int i = 0; i < NDIMS; i++)
        if (fabsf(a[i] - b[i]) > 1e-6f)
            return 0;
    return 1;
}

/* All-zero dimensions match no quantity type. */
static int matchesQuantity(int q, const float *dims)
{
    static const float zero[NDIMS];
    return !sameDims(dims, zero) && sameDims(dims, quantities[q].dims);
}

/* Parses "name name^exponent ...": its factor and dimensions, and the offset of a lone unit with
   exponent 1. An unknown name fails; the empty string is dimensionless. */
static int parseUnits(const char *expr, double *factor, double *offset, float *dims)
{
    char copy[MAX_STRING_LENGTH], *token, *save;
    int count = 0;

    *factor = 1;
    *offset = 0;
    memset(dims, 0, NDIMS * sizeof(float));
    if (!loaded || strlen(expr) >= sizeof copy)
        return 0;
    strcpy(copy, expr);
    for (token = strtok_r(copy, " ", &save); token; token = strtok_r(NULL, " ", &save))
    {
        char *caret = strchr(token, '^'), *end;
        double exponent = 1;
        Unit *unit;
        if (caret)
        {
            *caret = '\0';
            exponent = strtod(caret + 1, &end);
            if (end == caret + 1 || *end)
                return 0;
        }
        if (!(unit = findUnit(token)))
            return 0;
        *factor *= pow(unit->factor, exponent);
        for (int i = 0; i < NDIMS; i++)
            dims[i] += (float)(unit->dims[i] * exponent);
        *offset = (++count == 1 && exponent == 1) ? unit->offset : 0;
    }
    return 1;
}

/* A malloc'ed list of count strings, freed by freeMem; never NULL, even when empty. */
static char **newList(int count)
{
    return malloc((count + 1) * sizeof(char *));
}

/* The next '|'-separated field of a data file line, without surrounding white space. */
static char *nextField(char **rest)
{
    char *start = *rest, *end;
    if (!start)
        return "";
    if ((*rest = strchr(start, '|')))
        *(*rest)++ = '\0';
    while (isspace((unsigned char)*start))
        start++;
    end = start + strlen(start);
    while (end > start && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return start;
}

static void readDims(const char *text, float *dims)
{
    char *end;
    for (int i = 0; i < NDIMS; i++, text = end)
        dims[i] = strtof(text, &end);
}

/* One line of units.txt: a unit, a quantity type, or the units of a quantity type in a system. */
static void loadLine(char *line)
{
    char *rest = line, *kind = nextField(&rest);

    if (strcmp(kind, "unit") == 0 && nunits < MAX_UNITS)
    {
        Unit *unit = &units[nunits++];
        snprintf(unit->name, NAME_LENGTH, "%s", nextField(&rest));
        unit->factor = strtod(nextField(&rest), NULL);
        unit->offset = strtod(nextField(&rest), NULL);
        readDims(nextField(&rest), unit->dims);
    }
    else if (strcmp(kind, "quantity") == 0 && nquantities < MAX_QUANTITIES)
    {
        Quantity *quantity = &quantities[nquantities++];
        char *common, *save;
        snprintf(quantity->name, NAME_LENGTH, "%s", nextField(&rest));
        readDims(nextField(&rest), quantity->dims);
        quantity->ncommon = 0;
        for (common = strtok_r(nextField(&rest), ",", &save); common && quantity->ncommon < MAX_COMMON;
             common = strtok_r(NULL, ",", &save))
        {
            char *unitName = common;
            snprintf(quantity->common[quantity->ncommon++], UNITS_LENGTH, "%s", nextField(&unitName));
        }
    }
    else if (strcmp(kind, "units") == 0)
    {
        char *systemName = nextField(&rest);
        UnitSystem *system = findSystem(systemName);
        int q = findQuantity(nextField(&rest));
        if (!system && nsystems < MAX_SYSTEMS)
        {
            /* The first unit system in the file is the preferred one. */
            system = &systems[nsystems++];
            memset(system, 0, sizeof *system);
            snprintf(system->name, NAME_LENGTH, "%s", systemName);
            if (!*pref)
                snprintf(pref, NAME_LENGTH, "%s", systemName);
        }
        if (system && q >= 0)
            snprintf(system->units[q], UNITS_LENGTH, "%s", nextField(&rest));
    }
}

int unitsInitializeDir(const char *unitsDataDir)
{
    char path[MAX_STRING_LENGTH], line[MAX_STRING_LENGTH];
    FILE *file;

    nunits = nquantities = nsystems = loaded = 0;
    pref[0] = '\0';
    snprintf(path, sizeof path, "%s/units.txt", unitsDataDir);
    if (!(file = fopen(path, "r")))
        return 0;
    while (fgets(line, sizeof line, file))
        loadLine(line);
    fclose(file);
    loaded = 1;
    return 1;
}

int createNewUnitSystem(const char *newSystem, const char *initSystem)
{
    UnitSystem *init = findSystem(initSystem);
    if (!init || findSystem(newSystem) || nsystems == MAX_SYSTEMS || strlen(newSystem) >= NAME_LENGTH)
        return 0;
    systems[nsystems] = *init;
    strcpy(systems[nsystems++].name, newSystem);
    return 1;
}

int deleteUnitSystem(const char *system)
{
    UnitSystem *found = findSystem(system);
    if (!found)
        return 0;
    memmove(found, found + 1, (size_t)(&systems[--nsystems] - found) * sizeof *found);
    return 1;
}

int getUnitSystemNames(char ***pSystemNamesArray, int *numOfSystems)
{
    if (!loaded)
        return 0;
    *pSystemNamesArray = newList(nsystems);
    for (int i = 0; i < nsystems; i++)
        (*pSystemNamesArray)[i] = strdup(systems[i].name);
    *numOfSystems = nsystems;
    return 1;
}

int setPrefUnitSystem(const char *unitSystem)
{
    if (!findSystem(unitSystem))
        return 0;
    strcpy(pref, unitSystem);
    return 1;
}

int getPrefUnitSystem(char *unitSystem)
{
    if (!findSystem(pref))
        return 0;
    strcpy(unitSystem, pref);
    return 1;
}

int getUnitsFor(const char *system, const char *quantity, char *unitsOut)
{
    UnitSystem *found = findSystem(system);
    int q = findQuantity(quantity);
    if (!found || q < 0)
        return 0;
    strcpy(unitsOut, found->units[q]);
    return 1;
}

int setUnitsFor(const char *system, const char *quantity, const char *unitsIn)
{
    UnitSystem *found = findSystem(system);
    int q = findQuantity(quantity);
    double factor, offset;
    float dims[NDIMS];
    if (!found || q < 0 || strlen(unitsIn) >= UNITS_LENGTH || !parseUnits(unitsIn, &factor, &offset, dims)
        || !sameDims(dims, quantities[q].dims))
        return 0;
    strcpy(found->units[q], unitsIn);
    return 1;
}

int getQuantityTypes(char ***pQuantityTypesArray, int *numOfQuantityTypes)
{
    if (!loaded)
        return 0;
    *pQuantityTypesArray = newList(nquantities);
    for (int i = 0; i < nquantities; i++)
        (*pQuantityTypesArray)[i] = strdup(quantities[i].name);
    *numOfQuantityTypes = nquantities;
    return 1;
}

int getCommonUnits(const char *quantityType, char ***pUnitsArray, int *numOfUnits)
{
    int q = findQuantity(quantityType);
    if (q < 0)
        return 0;
    *pUnitsArray = newList(quantities[q].ncommon);
    for (int i = 0; i < quantities[q].ncommon; i++)
        (*pUnitsArray)[i] = strdup(quantities[q].common[i]);
    *numOfUnits = quantities[q].ncommon;
    return 1;
}

int getQuantityTypeFromUnits(const char *unitsIn, char *quantityType)
{
    double factor, offset;
    float dims[NDIMS];
    if (!parseUnits(unitsIn, &factor, &offset, dims))
        return 0;
    quantityType[0] = '\0';
    for (int i = 0; i < nquantities; i++)
        if (matchesQuantity(i, dims))
        {
            strcpy(quantityType, quantities[i].name);
            break;
        }
    return 1;
}

int getQuantityTypesFromUnits(const char *unitsIn, char ***pQuantityTypesArray, int *numOfQuantityTypes)
{
    double factor, offset;
    float dims[NDIMS];
    if (!parseUnits(unitsIn, &factor, &offset, dims))
        return 0;
    *pQuantityTypesArray = newList(nquantities);
    *numOfQuantityTypes = 0;
    for (int i = 0; i < nquantities; i++)
        if (matchesQuantity(i, dims))
            (*pQuantityTypesArray)[(*numOfQuantityTypes)++] = strdup(quantities[i].name);
    return 1;
}

/* The factors satisfy to = from * mult + add; they fail when the dimensions differ. */
int getConversionFactors(const char *fromUnits, const char *toUnits, double *mult, double *add)
{
    double fromFactor, fromOffset, toFactor, toOffset;
    float fromDims[NDIMS], toDims[NDIMS];
    if (!parseUnits(fromUnits, &fromFactor, &fromOffset, fromDims) || !parseUnits(toUnits, &toFactor, &toOffset, toDims)
        || !sameDims(fromDims, toDims))
        return 0;
    *mult = fromFactor / toFactor;
    *add = (fromOffset - toOffset) / toFactor;
    return 1;
}

int convertI(const char *fromUnits, const char *toUnits, double value, double *toValue)
{
    double mult, add;
    if (!getConversionFactors(fromUnits, toUnits, &mult, &add))
        return 0;
    *toValue = value * mult + add;
    return 1;
}

/* The preferred system's unit for each non-zero dimension, in Dimension's order. The unit for a
   dimension is the system's unit for the first quantity type that has that dimension alone. */
int unitsFromDims(const float *dimensions, char *unitsOut)
{
    UnitSystem *system = findSystem(pref);
    size_t length = 0;
    if (!system)
        return 0;
    unitsOut[0] = '\0';
    for (int d = 0; d < NDIMS; d++)
    {
        float base[NDIMS] = {0};
        int q = 0;
        if (dimensions[d] == 0)
            continue;
        base[d] = 1;
        while (q < nquantities && !sameDims(base, quantities[q].dims))
            q++;
        if (q == nquantities)
            return 0;
        length += snprintf(unitsOut + length, MAX_STRING_LENGTH - length, length ? " %s" : "%s", system->units[q]);
        if (dimensions[d] != 1)
            length += snprintf(unitsOut + length, MAX_STRING_LENGTH - length, "^%g", dimensions[d]);
    }
    return 1;
}

int dimsFromUnits(const char *unitsIn, float *dimensions)
{
    double factor, offset;
    return parseUnits(unitsIn, &factor, &offset, dimensions);
}

void freeMem(char **stringArray, int size)
{
    for (int i = 0; i < size; i++)
        free(stringArray[i]);
    free(stringArray);
}
