#!/usr/bin/env python3
"""Stand-in for the vendor's update server (Python 3 standard library only).

The program reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so request lines carry
absolute URIs such as http://www.update.example/setup.json?edition=...; only the path is looked at.
  GET  .../setup.json        -> the data file's bytes, re-read on every request
  GET  <downloadLink's path> -> the installer stand-in's bytes (bin/SetupStandIn.exe, built from
                                Installer.csproj), 404 when it is not built
  POST .../reg.aspx          -> 403 "refused" (the licence registration post is always refused)
  anything else              -> 404
Usage: python3 update_server.py [--port 8631] [--data setup.json]
"""
import argparse
import json
import os
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "setup.json")
INSTALLER = os.path.join(os.path.dirname(os.path.abspath(__file__)), "bin", "SetupStandIn.exe")


def read_data():
    with open(DATA, "rb") as f:
        return f.read()


class Handler(BaseHTTPRequestHandler):
    def send(self, code, body, ctype="text/plain; charset=utf-8"):
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.send_header("Connection", "close")
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def do_GET(self):
        path = urlsplit(self.path).path
        try:
            data = read_data()
        except OSError:
            self.send(500, b"no data file")
            return
        if path.endswith("/setup.json"):
            self.send(200, data, "application/json; charset=utf-8")
            return
        try:
            info = json.loads(data.decode("utf-8"))
        except ValueError:
            info = {}
        link = info.get("downloadLink", "") if isinstance(info, dict) else ""
        if link and path == urlsplit(link).path:
            try:
                with open(INSTALLER, "rb") as f:
                    self.send(200, f.read(), "application/octet-stream")
            except OSError:
                self.send(404, b"installer stand-in not built")
            return
        self.send(404, b"not found")

    def do_POST(self):
        # Drain the posted form without keeping or printing it.
        length = int(self.headers.get("Content-Length") or 0)
        if length > 0:
            self.rfile.read(length)
        if urlsplit(self.path).path.lower().endswith("/reg.aspx"):
            self.send(403, b"refused")
        else:
            self.send(404, b"not found")

    def log_message(self, fmt, *args):
        # Log method and path only (the query carries the machine code).
        print("%s %s -> %s" % (self.command, urlsplit(self.path).path, args[1] if len(args) > 1 else ""), flush=True)


def main():
    global DATA
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument("--port", type=int, default=8631)
    ap.add_argument("--data", default=DATA)
    a = ap.parse_args()
    DATA = os.path.abspath(a.data)
    server = ThreadingHTTPServer(("127.0.0.1", a.port), Handler)
    print("update server on 127.0.0.1:%d, data %s" % (a.port, DATA), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
