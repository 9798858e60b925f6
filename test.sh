#!/bin/sh
# Installs what is missing (Debian packages, NuGet restore), builds the program, its stand-ins and
# its tests, and runs the tests under Xvfb.
set -e
cd "$(dirname "$0")"
SUDO=$([ "$(id -u)" = 0 ] || echo sudo)
need=""
for package in mono-devel libgdiplus xvfb xauth fonts-dejavu-core fonts-droid-fallback gcc python3; do
    dpkg -s "$package" >/dev/null 2>&1 || need="$need $package"
done
if [ -n "$need" ]; then
    $SUDO apt-get update -qq
    $SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends $need
fi
dotnet build tests -v q -nologo
cd src/bin/Debug/net48
MONO_IOMAP=all LANG=en_US.UTF-8 xvfb-run -a -s "-screen 0 1280x800x24" mono xunit.console.exe PDFConvert.Tests.dll -noappdomain -parallel none
