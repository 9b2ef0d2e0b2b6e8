#!/usr/bin/env python3
# Stand-in for the client update server, which can't be had here. Publishes FOLDER the way
# Form1 reads it: Files.txt with a line "relative\path\file,zipname.zip,md5" for each file, and
# for each file a zip holding that one file at path/zipname; then serves it on 127.0.0.1:PORT.
# Usage: update_server.py FOLDER PORT
import functools, hashlib, http.server, os, sys, tempfile, zipfile

folder, port = sys.argv[1], int(sys.argv[2])
root = tempfile.mkdtemp()
lines = []
for directory, _, names in os.walk(folder):
    for name in sorted(names):
        source = os.path.join(directory, name)
        relative = os.path.relpath(source, folder)
        zipname = name + ".zip"
        target = os.path.join(root, os.path.dirname(relative))
        os.makedirs(target, exist_ok=True)
        with zipfile.ZipFile(os.path.join(target, zipname), "w", zipfile.ZIP_DEFLATED) as archive:
            archive.write(source, name)
        with open(source, "rb") as f:
            md5 = hashlib.md5(f.read()).hexdigest()
        lines.append(",".join([relative.replace(os.sep, "\\"), zipname, md5]) + "\r\n")
with open(os.path.join(root, "Files.txt"), "w", newline="") as f:
    f.writelines(lines)

handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=root)
http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
