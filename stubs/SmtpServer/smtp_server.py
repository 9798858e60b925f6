#!/usr/bin/env python3
"""Stand-in for the mail server the feedback form sends to (Python 3 standard library only).

A plain SMTP server on 127.0.0.1: EHLO/HELO, AUTH LOGIN and AUTH PLAIN (any credentials accepted,
none kept), MAIL FROM, RCPT TO, DATA (dot-unstuffed), RSET, NOOP, QUIT. Each message is stored as its
own file <timestamp>-<n>.eml in the mail folder.
Usage: python3 smtp_server.py [--port 25] [--dir mail]
"""
import argparse
import itertools
import os
import socketserver
import threading
import time

MAIL_DIR = os.path.join(os.path.dirname(os.path.abspath(__file__)), "mail")
COUNTER = itertools.count(1)
LOCK = threading.Lock()
MAX_LINE = 1 << 20


def store(data):
    with LOCK:
        n = next(COUNTER)
    os.makedirs(MAIL_DIR, exist_ok=True)
    name = os.path.join(MAIL_DIR, "%s-%d.eml" % (time.strftime("%Y%m%d-%H%M%S"), n))
    with open(name, "wb") as f:
        f.write(data)
    return name


class Handler(socketserver.StreamRequestHandler):
    def reply(self, text):
        self.wfile.write(text.encode("ascii") + b"\r\n")
        self.wfile.flush()

    def readline(self):
        line = self.rfile.readline(MAX_LINE)
        if not line:
            raise ConnectionError("client closed")
        return line.rstrip(b"\r\n").decode("utf-8", "replace")

    def auth(self, arg):
        parts = arg.split()
        mech = parts[0].upper() if parts else ""
        if mech == "LOGIN":
            if len(parts) < 2:
                self.reply("334 VXNlcm5hbWU6")   # "Username:"
                if self.readline().strip() == "*":
                    return self.reply("501 authentication cancelled")
            self.reply("334 UGFzc3dvcmQ6")       # "Password:"
            if self.readline().strip() == "*":
                return self.reply("501 authentication cancelled")
        elif mech == "PLAIN":
            if len(parts) < 2:
                self.reply("334 ")
                if self.readline().strip() == "*":
                    return self.reply("501 authentication cancelled")
        else:
            return self.reply("504 unrecognized authentication type")
        self.reply("235 authentication successful")

    def data(self):
        self.reply("354 end data with <CR><LF>.<CR><LF>")
        lines = []
        while True:
            line = self.rfile.readline(MAX_LINE)
            if not line:
                raise ConnectionError("client closed during DATA")
            if line.rstrip(b"\r\n") == b".":
                break
            if line.startswith(b"."):
                line = line[1:]
            lines.append(line)
        name = store(b"".join(lines))
        print("stored %s" % name, flush=True)
        self.reply("250 OK message stored")

    def handle(self):
        sender, rcpts = None, []
        try:
            self.reply("220 localhost SMTP stand-in ready")
            while True:
                line = self.readline()
                verb, _, arg = line.partition(" ")
                verb = verb.upper()
                if verb == "EHLO":
                    sender, rcpts = None, []
                    self.wfile.write(b"250-localhost\r\n250-AUTH LOGIN PLAIN\r\n250-8BITMIME\r\n250 SMTPUTF8\r\n")
                    self.wfile.flush()
                elif verb == "HELO":
                    sender, rcpts = None, []
                    self.reply("250 localhost")
                elif verb == "AUTH":
                    self.auth(arg)
                elif verb == "MAIL" and arg.upper().startswith("FROM:"):
                    sender, rcpts = arg[5:].strip(), []
                    self.reply("250 OK")
                elif verb == "RCPT" and arg.upper().startswith("TO:"):
                    if sender is None:
                        self.reply("503 need MAIL first")
                    else:
                        rcpts.append(arg[3:].strip())
                        self.reply("250 OK")
                elif verb == "DATA":
                    if not rcpts:
                        self.reply("503 need RCPT first")
                    else:
                        self.data()
                        sender, rcpts = None, []
                elif verb == "RSET":
                    sender, rcpts = None, []
                    self.reply("250 OK")
                elif verb == "NOOP":
                    self.reply("250 OK")
                elif verb == "QUIT":
                    self.reply("221 bye")
                    return
                else:
                    self.reply("502 command not implemented")
        except (ConnectionError, OSError):
            return


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    global MAIL_DIR
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument("--port", type=int, default=25)
    ap.add_argument("--dir", default=MAIL_DIR)
    a = ap.parse_args()
    MAIL_DIR = os.path.abspath(a.dir)
    server = Server(("127.0.0.1", a.port), Handler)
    print("SMTP stand-in on 127.0.0.1:%d, mail to %s" % (a.port, MAIL_DIR), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
