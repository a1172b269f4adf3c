#!/usr/bin/env python3
"""Stand-in for the maker's version server and for the online media server, on 127.0.0.1.

  python3 stubs/server.py PORT MEDIA_FOLDER     (PORT 0 takes a free port; the first line printed names it)

GET /version?maj=M&min=N&bld=B&s=KEY answers "N||message" from releases.txt beside this file:
N > 0 is the newsletter number of a newer release, 0 the newest release, -1 a version newer than
every release (a beta). GET /media/KEY answers the bytes of the file of MEDIA_FOLDER named KEY
(with any extension), 404 for an unknown key.
"""
import mimetypes
import os
import socketserver
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlsplit

RELEASES = os.path.join(os.path.dirname(os.path.abspath(__file__)), "releases.txt")


def read_releases():
	"""The releases as (version tuple, newsletter number, message), oldest first."""
	releases = []
	with open(RELEASES, encoding="utf-8") as f:
		for line in f:
			if line.strip() and not line.startswith("#"):
				version, newsletter, message = line.rstrip("\n").split("\t", 2)
				releases.append((tuple(int(p) for p in version.split(".")), int(newsletter), message))
	return sorted(releases)


def version_answer(asked):
	newest, newsletter, message = read_releases()[-1]
	text = "Version %s: %s" % (".".join(map(str, newest)), message)
	if asked < newest:
		return "%d||%s" % (newsletter, text)
	if asked == newest:
		return "0||" + text
	return "-1||Version %s is newer than every release." % ".".join(map(str, asked))


class Server(ThreadingHTTPServer):
	def server_bind(self):
		# HTTPServer's own looks up the host's full name, which waits seconds on a machine without DNS.
		socketserver.TCPServer.server_bind(self)
		self.server_name, self.server_port = self.server_address[:2]


class Handler(BaseHTTPRequestHandler):
	def do_GET(self):
		url = urlsplit(self.path)
		if url.path == "/version":
			query = parse_qs(url.query)
			try:
				asked = tuple(int(query[k][0]) for k in ("maj", "min", "bld"))
			except (KeyError, ValueError):
				return self.send_error(400, "maj, min and bld are needed")
			return self.answer(version_answer(asked).encode("utf-8"), "text/plain; charset=utf-8")
		if url.path.startswith("/media/"):
			key = os.path.basename(unquote(url.path[len("/media/"):]))
			for name in sorted(os.listdir(self.server.media_folder)):
				if key and (name == key or os.path.splitext(name)[0] == key):
					with open(os.path.join(self.server.media_folder, name), "rb") as f:
						return self.answer(f.read(), mimetypes.guess_type(name)[0] or "application/octet-stream")
		self.send_error(404)

	def answer(self, body, content_type):
		self.send_response(200)
		self.send_header("Content-Type", content_type)
		self.send_header("Content-Length", str(len(body)))
		self.end_headers()
		self.wfile.write(body)


def main():
	if len(sys.argv) != 3:
		sys.exit("usage: server.py PORT MEDIA_FOLDER")
	server = Server(("127.0.0.1", int(sys.argv[1])), Handler)
	server.media_folder = sys.argv[2]
	print("Serving on http://127.0.0.1:%d/" % server.server_port, flush=True)
	server.serve_forever()


if __name__ == "__main__":
	main()
