#!/bin/sh
# Starts the program with its stand-ins: the update server as the HTTP proxy, the mail server,
# the browser stand-in first on PATH, and Xvfb when there is no display. Arguments are handed on.
cd "$(dirname "$0")"
[ -f src/bin/Debug/net48/PDFConvert.exe ] || dotnet build src -v q -nologo
python3 stubs/UpdateServer/update_server.py --port 8631 &
update=$!
python3 stubs/SmtpServer/smtp_server.py --port 25 &
smtp=$!
trap 'kill $update $smtp 2>/dev/null' EXIT INT TERM
export PATH="$PWD/stubs/bin:$PATH" http_proxy=http://127.0.0.1:8631 MONO_IOMAP=all LANG="${LANG:-en_US.UTF-8}"
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then
    mono PDFConvert.exe "$@"
else
    xvfb-run -a -s "-screen 0 1280x800x24" mono PDFConvert.exe "$@"
fi
