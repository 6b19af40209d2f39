#!/usr/bin/env bash
# Installs what the build, the tests and the start need, on Debian (x86_64 or aarch64).
# MonoGame's NuGet native libraries are x86_64 only, so Debian's packages fill them in.
set -euo pipefail
cd "$(dirname "$0")"
SUDO=""
[ "$(id -u)" = 0 ] || SUDO=sudo
export DEBIAN_FRONTEND=noninteractive
$SUDO apt-get update -q
$SUDO apt-get install -y -q --no-install-recommends \
    libsdl2-2.0-0 libopenal-dev libfreeimage-dev libfreetype-dev fontconfig fonts-dejavu-core \
    ffmpeg xvfb xauth
# The content builder runs these names for songs.
$SUDO ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
$SUDO ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
dotnet tool restore
