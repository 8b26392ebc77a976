"""Stand-in for the Galdevio fuel-station controller (a device), to run TallaRo on one machine.

Usage: python3 galdevio.py PORT AUTHKEY RECORDS_FILE
Listens on 127.0.0.1:PORT. On each connection it reads one line; if that is not AUTHKEY it closes
without a word, else it sends the lines of RECORDS_FILE that it has not sent yet, then closes.
"""
import socketserver
import sys

PORT, AUTHKEY, RECORDS_FILE = int(sys.argv[1]), sys.argv[2], sys.argv[3]
sent = 0


class Controller(socketserver.StreamRequestHandler):
    def handle(self):
        global sent
        if self.rfile.readline().decode("utf-8").rstrip("\r\n") != AUTHKEY:
            return
        with open(RECORDS_FILE, encoding="utf-8") as records:
            # A last line still being written, with no newline yet, waits for the next poll.
            lines = [line for line in records if line.endswith("\n")]
        for line in lines[sent:]:
            self.wfile.write(line.encode("utf-8"))
        sent = len(lines)


socketserver.TCPServer.allow_reuse_address = True
socketserver.TCPServer(("127.0.0.1", PORT), Controller).serve_forever()
