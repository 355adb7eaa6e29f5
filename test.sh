#!/usr/bin/env bash
# Builds everything and runs every test project (the game's under a virtual X display).
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all
# The Ssh library's tests need the local sshd; it is stopped by its PID when the tests end.
bash tests/sshd.sh start
trap 'bash tests/sshd.sh stop' EXIT
# The game's tests run it under a virtual X display, with OpenAL's null output where there is no sound card.
export ALSOFT_DRIVERS=null
xvfb-run -a -s "-screen 0 1280x720x24" dotnet test Program.slnx
