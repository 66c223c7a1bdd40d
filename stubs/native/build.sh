#!/usr/bin/env bash
# Builds every stand-in native library here (NAME.c -> out/libNAME.so).
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p out
for c in *.c; do
    gcc -shared -fPIC -O2 -o "out/lib${c%.c}.so" "$c" -ldl
done
