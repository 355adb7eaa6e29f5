#!/usr/bin/env bash
# Builds everything and runs every test project (the game's under a virtual X display).
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all
xvfb-run -a dotnet test Program.slnx
