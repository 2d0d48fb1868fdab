# stand-in for the update server (updates.example), which can't be had here.
# serves the files in this folder on 127.0.0.1, whatever host a request names,
# so the client reaches it as its proxy: http_proxy=http://127.0.0.1:8080
import http.server, os, sys, urllib.parse

class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        # a request through a proxy names the whole url: keep its path
        return super().translate_path(urllib.parse.urlsplit(path).path)

os.chdir(os.path.dirname(os.path.abspath(__file__)))
port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
