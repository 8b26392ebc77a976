"""Stand-in for the cloud HTTP API that TallaRo posts records to, to run it on one machine.

Usage: python3 cloud.py PORT TOKEN
Listens on 127.0.0.1:PORT, prints each POST's path and body, and answers 200 when Authorization
is "Bearer TOKEN", else 401.
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

PORT, TOKEN = int(sys.argv[1]), sys.argv[2]


class Api(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        print(self.path, body.decode("utf-8"), flush=True)
        authorized = self.headers.get("Authorization") == "Bearer " + TOKEN
        self.send_response(200 if authorized else 401)
        self.send_header("Content-Length", "0")
        self.end_headers()

    def log_message(self, format, *args):
        pass


HTTPServer(("127.0.0.1", PORT), Api).serve_forever()
