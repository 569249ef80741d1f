#!/bin/bash
# Start command: builds the updater and the stand-in into game/, copies the stand-in under the
# launcher's and the game's names read out of src/Constants.cs, and runs the updater there.
set -e
cd "$(dirname "$0")/.."
dotnet build src -o game -v q -nologo
dotnet build stubs/StandIn -o game -v q -nologo
for name in LAUNCHER_NAME GAME_NAME; do
    cp game/StandIn.exe "game/$(sed -n "s/.*$name = \"\(.*\)\".*/\1/p" src/Constants.cs)"
done
cd game
MONO_IOMAP=all mono Updater.exe "$@"
