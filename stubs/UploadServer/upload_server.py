#!/usr/bin/env python3
"""Stand-in for the upload APIs of ImageShack, TinyPic and Photobucket (see README), for 020_ImageShackUpload.

It listens on 127.0.0.1 and is reached as the HTTP proxy (http_proxy=http://127.0.0.1:PORT), so the
plug-in's URLs stay as written; it never forwards a request to another host. Each uploaded picture is
stored in the store folder as sent, and the links it answers with serve that picture.

    python3 stubs/UploadServer/upload_server.py [--port 8765] [--store DIR]
"""
import argparse
import os
import secrets
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, quote, urlsplit
from xml.sax.saxutils import escape

PB_USER = "pdnuser"  # the one account of the Photobucket sign-in stand-in

lock = threading.Lock()
upload_keys = set()   # TinyPic upload keys handed out
shuks = {}            # TinyPic user session keys -> e-mail
pb_requests = {}      # Photobucket request token -> approved
pb_access = {}        # Photobucket access token -> user name
files = {}            # direct URL -> stored file
pages = {}            # page URL -> direct URL


def tags(fields):
    return "".join("<%s>%s</%s>" % (k, escape(v), k) for k, v in fields)


def xml(root, inner):
    return '<?xml version="1.0" encoding="UTF-8"?>\n<%s>%s</%s>' % (root, inner, root)


def ok(wrapper, inner):
    """A TinyPic/Photobucket answer: <response><status>OK</status><wrapper>inner</wrapper></response>."""
    return xml("response", tags([("status", "OK")]) + "<%s>%s</%s>" % (wrapper, inner, wrapper))


def multipart(content_type, body):
    """Splits a multipart/form-data body into {name: bytes}."""
    boundary = content_type.split("boundary=", 1)[1].strip('"').encode()
    fields = {}
    for part in body.split(b"--" + boundary)[1:-1]:
        head, _, data = part[2:].partition(b"\r\n\r\n")
        for item in head.decode("utf-8", "replace").split(";"):
            item = item.strip()
            if item.startswith("name="):
                fields[item[5:].strip('"')] = data[:-2]
    return fields


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def url(self):
        u = self.path if "://" in self.path else "http://" + self.headers.get("Host", "") + self.path
        return urlsplit(u)

    def reply(self, code, data, ctype="text/xml"):
        data = data.encode() if isinstance(data, str) else data
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def fail(self, message):
        self.reply(400, xml("response", tags([("status", "ERROR"), ("message", message)])))

    def store(self, data, direct_host, page):
        name = secrets.token_hex(6) + ".png"
        path = os.path.join(self.server.store, name)
        with open(path, "wb") as f:
            f.write(data)
        direct = "http://%s/%s" % (direct_host, name)
        page = page % name
        with lock:
            files[direct] = path
            pages[page] = direct
        self.log_message("stored %s (%d bytes)", path, len(data))
        return direct, page

    def do_GET(self):
        u = self.url()
        q = {k: v[0] for k, v in parse_qs(u.query).items()}
        full = "http://%s%s%s" % (u.netloc, u.path, "?" + u.query if u.query else "")
        if u.netloc == "api.tinypic.com" and u.path == "/api.php":
            return self.tinypic_get(q)
        if u.netloc == "photobucket.com" and u.path == "/apilogin/login":
            with lock:
                if q.get("oauth_token") not in pb_requests:
                    return self.fail("unknown request token")
                pb_requests[q["oauth_token"]] = True
            return self.reply(200, "<html><body>Signed in as %s: access granted.</body></html>" % PB_USER, "text/html")
        if full in files:
            with open(files[full], "rb") as f:
                return self.reply(200, f.read(), "image/png")
        if full in pages:
            return self.reply(200, '<html><body><img src="%s"></body></html>' % escape(pages[full]), "text/html")
        self.reply(404, "not found on the upload stand-in: " + full, "text/plain")

    def tinypic_get(self, q):
        action = q.get("action")
        if action == "getuploadkey":
            key = secrets.token_hex(8)
            with lock:
                upload_keys.add(key)
            return self.reply(200, ok("result", tags([("uploadkey", key)])))
        if action == "userauth":
            if not q.get("email") or not q.get("pass"):
                return self.fail("e-mail and password needed")
            shuk = secrets.token_hex(8)
            with lock:
                shuks[shuk] = q["email"]
            return self.reply(200, ok("result", tags([("shuk", shuk)])))
        self.fail("unknown action")

    def do_POST(self):
        u = self.url()
        q = {k: v[0] for k, v in parse_qs(u.query).items()}
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        ctype = self.headers.get("Content-Type", "")
        if ctype.startswith("multipart/form-data"):
            form = multipart(ctype, body)
        else:
            form = {k: v[0].encode() for k, v in parse_qs(body.decode()).items()}
        text = {k: v.decode("utf-8", "replace") for k, v in form.items()}

        if u.netloc == "www.imageshack.us" and u.path == "/index.php":
            if "fileupload" not in form:
                return self.fail("no fileupload field")
            direct, page = self.store(form["fileupload"], "img.imageshack.us", "http://img.imageshack.us/my.php?image=%s")
            return self.reply(200, xml("imginfo", "<links>%s</links>" % tags([("image_link", direct), ("ad_link", page)])))

        if u.netloc == "api.tinypic.com" and u.path == "/api.php":
            with lock:
                if text.get("upk") not in upload_keys:
                    return self.fail("unknown upload key")
                upload_keys.discard(text["upk"])
                if text.get("action") == "userupload" and text.get("shuk") not in shuks:
                    return self.fail("unknown user session")
            if text.get("action") not in ("upload", "userupload") or "uploadfile" not in form:
                return self.fail("bad upload")
            direct, page = self.store(form["uploadfile"], "i.tinypic.com", "http://tinypic.com/view.php?pic=%s")
            return self.reply(200, ok("result", "<image>%s</image>" % tags([("emailimcode", page), ("fullsize", direct)])))

        if u.netloc == "api.photobucket.com" and u.path == "/login/request":
            token = secrets.token_hex(8)
            with lock:
                pb_requests[token] = False
            return self.reply(200, ok("content", tags([("oauth_token", token), ("oauth_token_secret", secrets.token_hex(8))])))
        if u.netloc == "api.photobucket.com" and u.path == "/login/access":
            with lock:
                if not pb_requests.pop(text.get("oauth_token"), False):
                    return self.fail("request token not approved")
                token = secrets.token_hex(8)
                pb_access[token] = PB_USER
            content = [("oauth_token", token), ("oauth_token_secret", secrets.token_hex(8)), ("username", PB_USER),
                       ("subdomain", "api.photobucket.com"), ("homeurl", "http://s.photobucket.com/albums/" + PB_USER)]
            return self.reply(200, ok("content", tags(content)))
        if u.netloc == "api.photobucket.com" and u.path.startswith("/album/") and u.path.endswith("/upload"):
            user = u.path.split("/")[2]
            if pb_access.get(q.get("oauth_token")) != user:
                return self.fail("not signed in as " + user)
            if "file" not in form:
                return self.fail("no file")
            direct, page = self.store(form["file"], "i.photobucket.com/albums/" + quote(user),
                                      "http://s.photobucket.com/albums/" + quote(user) + "/?action=view&current=%s")
            return self.reply(200, ok("content", tags([("url", direct), ("browseurl", page)])))

        self.reply(502, "the upload stand-in does not serve " + u.netloc + u.path, "text/plain")


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--port", type=int, default=8765)
    p.add_argument("--store", default=os.path.join(os.getcwd(), "uploads"))
    a = p.parse_args()
    os.makedirs(a.store, exist_ok=True)
    server = ThreadingHTTPServer(("127.0.0.1", a.port), Handler)
    server.store = a.store
    print("UploadServer listening on 127.0.0.1:%d, storing in %s" % (server.server_port, a.store), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
