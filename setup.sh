#!/usr/bin/env bash
# Installs what the build, the content builder, the tests and the game need (run as root),
# then restores the content builder (dotnet-mgcb) from .config/dotnet-tools.json.
set -euo pipefail
cd "$(dirname "$0")"
packages="libsdl2-2.0-0 libopenal-dev libfreeimage-dev ffmpeg fonts-dejavu-core xvfb xauth xdotool"
if ! dpkg -s $packages >/dev/null 2>&1; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -q
    apt-get install -y -q $packages
fi
# The content builder runs these two names from PATH for sounds and videos.
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
dotnet tool restore
