#!/usr/bin/env python3
"""Stand-in of the editor's service server (user, feedback and system registration, messages).

The real server can't be had; this one takes the editor's requests as ZalmeTor.Source.Network
sends them: a POST of a JSON RequestResponse {ID, MacAddress, Name, Data} to the base address,
where Name says what is asked. It stores what it receives as JSON lines in its data folder and
answers a JSON RequestResponse with the HTTP status the editor reads as Code.

    python3 server.py [port] [data folder]      (defaults: 8766, ./data beside this file)

Messages for the editor are read from messages.json in the data folder: a list of
{"ID": n, "Priority": n, "Text": "..."}, Priority being the editor's MessagePriority value
(the Text of a VisitUrl message is its address, of a NewUpdate one the new version code).
"""
import json
import os
import sys
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

DATA = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")


def store(kind, record):
    os.makedirs(DATA, exist_ok=True)
    with open(os.path.join(DATA, kind + ".jsonl"), "a", encoding="utf-8") as f:
        f.write(json.dumps(record) + "\n")


def parse_object(text):
    try:
        value = json.loads(text or "")
    except ValueError:
        return None
    return value if isinstance(value, dict) else None


def register_system(request):
    data = parse_object(request.get("Data"))
    if data is None:
        return 400, {"Response": "system data missing or malformed"}
    app_id = uuid.uuid4().hex
    store("systems", {"AppID": app_id, "MacAddress": request.get("MacAddress"), "System": data})
    return 200, {"ID": app_id, "Response": "OK"}


def register_user(request):
    user = parse_object(request.get("Data"))
    if user is None or not user.get("Name") or "@" not in (user.get("Email") or ""):
        return 400, {"Response": "user missing a name or a valid email"}
    store("users", {"AppID": request.get("ID"), "User": user})
    return 200, {"Response": "OK"}


def register_feedback(request):
    text = (request.get("Data") or "").strip()
    if not text:
        return 400, {"Response": "empty feedback"}
    store("feedback", {"AppID": request.get("ID"), "Text": text})
    return 200, {"Response": "OK"}


def last_message(request):
    try:
        with open(os.path.join(DATA, "messages.json"), encoding="utf-8") as f:
            messages = json.load(f)
    except (OSError, ValueError):
        messages = []
    if not messages:
        return 404, {"Response": "no message"}
    newest = max(messages, key=lambda m: m["ID"])
    return 200, {"ID": str(newest["ID"]), "ResponseCode": newest["Priority"], "Response": newest["Text"]}


HANDLERS = {"RegisterSystem": register_system, "RegisterUser": register_user,
            "RegisterFeedback": register_feedback, "LastMessage": last_message}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        request = parse_object(body.decode("utf-8", "replace"))
        handler = HANDLERS.get(request.get("Name")) if request else None
        status, answer = handler(request) if handler else (400, {"Response": "unknown or malformed request"})
        payload = json.dumps(answer).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(payload)))
        self.end_headers()
        self.wfile.write(payload)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8766
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
