"""Stand-in for Microsoft SQL Server, not a real one: enough TDS for Mono's SqlClient.

Runs the given .sql files on a new in-memory SQLite database, then answers the instance lookup on
UDP 127.0.0.1:1434 and serves TDS on TCP 127.0.0.1:1433, running each statement on that database.
Every login is accepted unchecked (Windows sign-in is not verified).
Usage: python3 stubs/sqlserver.py src/Accounting.sql [MORE.sql...]
"""
import re
import socket
import socketserver
import sqlite3
import struct
import sys
import threading

PORT = 1433
COLLATION = bytes.fromhex("0904d00034")
db = sqlite3.connect(":memory:", check_same_thread=False, isolation_level=None)
lock = threading.Lock()


def b_varchar(text):
    return bytes([len(text)]) + text.encode("utf-16le")


def token(kind, body):
    return bytes([kind]) + struct.pack("<H", len(body)) + body


def done(status, count=0):
    return b"\xfd" + struct.pack("<HHQ", status, 0, count)


def error(message):
    text = message.encode("utf-16le")
    body = struct.pack("<IBBH", 50000, 1, 16, len(message)) + text + b_varchar("") + b_varchar("") + struct.pack("<I", 1)
    return token(0xAA, body) + done(2)


def bracketed_to_quoted(sql):
    """T-SQL [a]]b] becomes SQLite's "a]b"."""
    return re.sub(r"\[((?:[^\]]|\]\])*)\]",
                  lambda m: '"' + m.group(1).replace("]]", "]").replace('"', '""') + '"', sql)


def result_set(names, rows):
    """Each column's type follows its first value that is not NULL; NVARCHAR where there is none."""
    kinds = []
    for i in range(len(names)):
        value = next((row[i] for row in rows if row[i] is not None), "")
        kinds.append(int if isinstance(value, int) else float if isinstance(value, float) else str)
    meta = b""
    for name, kind in zip(names, kinds):
        info = {int: b"\x26\x08", float: b"\x6d\x08", str: b"\xe7\x40\x1f" + COLLATION}[kind]
        meta += struct.pack("<IH", 0, 1) + info + b_varchar(name)
    out = b"\x81" + struct.pack("<H", len(names)) + meta
    for row in rows:
        out += b"\xd1"
        for value, kind in zip(row, kinds):
            if value is None:
                out += b"\xff\xff" if kind is str else b"\x00"
            elif kind is str:
                text = str(value).encode("utf-16le")
                out += struct.pack("<H", len(text)) + text
            else:
                out += b"\x08" + struct.pack("<q" if kind is int else "<d", value)
    return out + done(0x10, len(rows))


def run(sql, params):
    with lock:
        try:
            cursor = db.execute(bracketed_to_quoted(sql), params)
            rows = cursor.fetchall()
        except Exception as e:
            return error(str(e))
    if cursor.description is None:
        return done(0x10, max(cursor.rowcount, 0))
    return result_set([d[0] for d in cursor.description], rows)


def read_value(data, pos):
    """One RPC parameter value after its TYPE_INFO: INTN or NVARCHAR."""
    if data[pos] == 0x26:
        size = data[pos + 2]
        value = int.from_bytes(data[pos + 3:pos + 3 + size], "little", signed=True) if size else None
        return value, pos + 3 + size
    if data[pos] == 0xE7:
        size = struct.unpack_from("<H", data, pos + 8)[0]
        if size == 0xFFFF:
            return None, pos + 10
        return data[pos + 10:pos + 10 + size].decode("utf-16le"), pos + 10 + size
    raise ValueError("parameter type 0x%02X is not supported" % data[pos])


def sp_executesql(data):
    pos = struct.unpack_from("<I", data)[0]
    if data[pos:pos + 4] != b"\xff\xff\x0a\x00":
        return error("only sp_executesql is supported")
    pos += 6
    values = []
    while pos < len(data):
        name = data[pos + 1:pos + 1 + 2 * data[pos]].decode("utf-16le")
        value, pos = read_value(data, pos + 2 + 2 * data[pos])
        values.append((name.lstrip("@"), value))
    return run(values[0][1], dict(values[2:]))


class Tds(socketserver.StreamRequestHandler):
    def read_message(self):
        data = b""
        while True:
            head = self.rfile.read(8)
            if len(head) < 8:
                return None, None
            data += self.rfile.read(struct.unpack(">H", head[2:4])[0] - 8)
            if head[1] & 1:
                return head[0], data

    def send(self, data):
        for start in range(0, len(data), 4088):
            chunk = data[start:start + 4088]
            last = start + 4088 >= len(data)
            self.wfile.write(struct.pack(">BBHHBB", 4, last, len(chunk) + 8, 0, 1, 0) + chunk)

    def handle(self):
        while True:
            kind, data = self.read_message()
            if kind is None:
                return
            if kind == 0x12:
                self.send(b"\x00\x00\x0b\x00\x06\x01\x00\x11\x00\x01\xff" + bytes([15, 0, 7, 208, 0, 0]) + b"\x02")
            elif kind == 0x10:
                offset, length = struct.unpack_from("<HH", data, 68)
                database = data[offset:offset + 2 * length].decode("utf-16le") or "master"
                self.send(token(0xAD, b"\x01\x74\x00\x00\x04" + b_varchar("SQL Server stand-in") + bytes([15, 0, 7, 208]))
                          + token(0xE3, b"\x01" + b_varchar(database) + b_varchar("master"))
                          + token(0xE3, b"\x07\x05" + COLLATION + b"\x00") + done(0))
            elif kind == 0x01:
                self.send(run(data[struct.unpack_from("<I", data)[0]:].decode("utf-16le"), {}))
            elif kind == 0x03:
                try:
                    self.send(sp_executesql(data))
                except ValueError as e:
                    self.send(error(str(e)))
            else:
                self.send(error("message type 0x%02X is not supported" % kind))


def answer_instance_lookup():
    udp = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    udp.bind(("127.0.0.1", 1434))
    while True:
        request, client = udp.recvfrom(1024)
        instance = request[1:].rstrip(b"\0").decode("ascii", "replace").upper()
        text = "ServerName;%s;InstanceName;%s;IsClustered;No;Version;15.0.2000.5;tcp;%d;;" % (socket.gethostname(), instance, PORT)
        udp.sendto(b"\x05" + struct.pack("<H", len(text)) + text.encode("ascii"), client)


if __name__ == "__main__":
    for path in sys.argv[1:]:
        with open(path) as f:
            db.executescript(f.read())
    threading.Thread(target=answer_instance_lookup, daemon=True).start()
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    socketserver.ThreadingTCPServer(("127.0.0.1", PORT), Tds).serve_forever()
