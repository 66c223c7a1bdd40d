/* Stand-in for msvcr110.dll's _fpreset (mapped by Sydatra.Hardware.dll.config): resets the floating-point state. */
#include <fenv.h>

int _fpreset(void) { return fesetenv(FE_DFL_ENV); }
