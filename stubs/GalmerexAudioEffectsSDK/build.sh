#!/bin/sh
# Builds the native stand-in GalmerexAudioEffectsSDK.dll (an ELF shared library under the name
# the program imports) into this folder's bin/.
set -e
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -O2 -o bin/GalmerexAudioEffectsSDK.dll GalmerexAudioEffectsSDK.c -lm
