#!/usr/bin/env python3
"""Stands in for the phone helper app the client reaches over USB through adb: a TCP server on
127.0.0.1 speaking the client's phone framing (CFusionPacket frames, the same as stubs/chatserver.py)
after a one-byte handshake (0x06). It holds a phone's contacts (vCards), SMS and call logs (the
JSON Form1.PhoneData.cs parses), contact photos, IMSI, device info and storage in files of its data
folder, and changes them for real: add/edit/delete contact, send/delete/mark SMS, delete/clear
call logs, clear data, restore, dial. A new data folder starts from the sample in stubs/phonedata.

    python3 stubs/phone.py --data DIR [--port 22001]      (--port 0: a free port, printed first)

The adb stand-in (stubs/adb.exe) finds the same DIR through PHONE_DATA (or adb.phone beside it):
it lists the phone while DIR is set, and "adb forward tcp:L tcp:R" writes L to DIR/forward, where
this server picks it up and listens on L too (as adb's forward would carry L to the phone).

Files in DIR: device.json (serial, IMSI, device info, storage, installed packages), contacts.vcf,
sms.json {"MSGS":[...]}, calllog.json {"CALLLOGS":[...]}, photos/<contact id>.jpg, forward.
"""
import argparse, json, os, re, shutil, socket, socketserver, threading, time
from chatserver import frame, read_exact, read_frame, b, i, q, s, get_i, get_s

HOST = "127.0.0.1"
OK, FAIL = 1, 0
SAMPLE = os.path.join(os.path.dirname(os.path.abspath(__file__)), "phonedata")
CHUNK = 20  # list items per 2001/3001 frame


def now_ms():
    return str(int(time.time() * 1000))


class Phone:
    """The phone's data: read from DIR at start, every change written back at once."""

    def __init__(self, folder):
        if not os.path.exists(os.path.join(folder, "device.json")):
            shutil.copytree(SAMPLE, folder, dirs_exist_ok=True)
        self.dir = folder
        self.lock = threading.RLock()
        os.makedirs(self.path("photos"), exist_ok=True)
        self.device = self.load_json("device.json")
        self.sms = self.load_json("sms.json")["MSGS"]
        self.calls = self.load_json("calllog.json")["CALLLOGS"]
        with open(self.path("contacts.vcf"), encoding="utf-8", newline="") as fp:
            self.cards = [c.strip() + "\r\nEND:VCARD" for c in fp.read().split("END:VCARD") if c.strip()]

    def path(self, name):
        return os.path.join(self.dir, name)

    def load_json(self, name):
        with open(self.path(name), encoding="utf-8") as fp:
            return json.load(fp)

    def save(self):
        for name, data in (("device.json", self.device), ("sms.json", {"MSGS": self.sms}),
                           ("calllog.json", {"CALLLOGS": self.calls})):
            with open(self.path(name), "w", encoding="utf-8") as fp:
                json.dump(data, fp, ensure_ascii=False, indent=1)
        with open(self.path("contacts.vcf"), "w", encoding="utf-8", newline="") as fp:
            fp.write("\r\n".join(self.cards) + ("\r\n" if self.cards else ""))

    # ---- contacts ----
    @staticmethod
    def uid(card):
        m = re.search(r"^UID[^:\r\n]*:(.*?)\r?$", card, re.M)
        return m.group(1).strip() if m else ""

    @staticmethod
    def with_uid(text, uid):
        """The first card of text with its UID set; lines CRLF."""
        lines = [l for l in re.split(r"\r\n|\r|\n", text.strip().lstrip("\ufeff"))
                 if l.strip() and not re.match(r"UID[;:]", l)]
        if not lines or lines[0].upper() != "BEGIN:VCARD" or "END:VCARD" not in (l.upper() for l in lines):
            return None
        lines = lines[:[l.upper() for l in lines].index("END:VCARD") + 1]
        ver = 2 if len(lines) > 1 and lines[1].upper().startswith("VERSION") else 1
        return "\r\n".join(lines[:ver] + ["UID:" + uid] + lines[ver:])

    def find(self, uid):
        return next((n for n, c in enumerate(self.cards) if self.uid(c) == uid), -1)

    def next_id(self, kind, ids):
        """A new id above every id in use or used before (kept in device.json "lastId")."""
        last = self.device.setdefault("lastId", {})
        last[kind] = max([int(x) for x in ids if str(x).isdigit()] + [last.get(kind, 0)]) + 1
        return last[kind]

    def put_contact(self, text, uid=None):
        """Adds (uid None) or replaces a contact; its id, or None when refused."""
        with self.lock:
            uid = uid or str(self.next_id("contact", [self.uid(c) for c in self.cards]))
            card = self.with_uid(text, uid)
            if card is None:
                return None
            at = self.find(uid)
            if at < 0:
                self.cards.append(card)
            else:
                self.cards[at] = card
            self.save()
            return uid

    def remove_contact(self, uid):
        with self.lock:
            at = self.find(uid)
            if at < 0:
                return False
            del self.cards[at]
            if os.path.exists(self.photo(uid)):
                os.remove(self.photo(uid))
            self.save()
            return True

    def photo(self, uid):
        return self.path(os.path.join("photos", re.sub(r"[^\w-]", "_", uid) + ".jpg"))

    # ---- SMS and call logs ----
    def add_items(self, kind, items):
        """Stores items ("sms" or "calls") under new ids; returns what was stored."""
        with self.lock:
            store = self.sms if kind == "sms" else self.calls
            stored = []
            for item in items:
                item = dict(item, ID=self.next_id(kind, [x["ID"] for x in store]))
                for k in ("ADR", "FN", "DATE") + (("BODY",) if kind == "sms" else ()):
                    if item.get(k) is None:
                        item[k] = now_ms() if k == "DATE" else ""
                item["DATE"] = str(item["DATE"])
                for k in ("MP", "TYPE") if kind == "sms" else ("TYPE", "TIME_LENGTH"):
                    item[k] = int(item.get(k) or 0)
                store.append(item)
                stored.append(item)
            self.save()
            return stored

    def remove_item(self, kind, item_id):
        with self.lock:
            store = self.sms if kind == "sms" else self.calls
            keep = [x for x in store if str(x["ID"]) != str(item_id)]
            if len(keep) == len(store):
                return False
            store[:] = keep
            self.save()
            return True


class Conn:
    def __init__(self, phone, sock):
        self.phone, self.sock, self.wlock = phone, sock, threading.Lock()

    def send(self, ptype, tran, fields=None):
        with self.wlock:
            self.sock.sendall(frame(ptype, tran, fields or {}))

    def run(self):
        read_exact(self.sock, 9)  # the client's version header
        self.sock.sendall(b"\x06")
        while True:
            ptype, tran, f = read_frame(self.sock)
            handler = getattr(self, "on_%d" % ptype, None)
            if handler is None:
                print("phone: packet %d ignored" % ptype, flush=True)
            elif handler(tran, f) == "close":
                return

    def send_list(self, ptype, over, key, items, tran=0, count_type=None):
        if count_type:
            self.send(count_type, tran, {1: s(str(len(items)))})
        for n in range(0, len(items), CHUNK):
            self.send(ptype, tran, {1: s(json.dumps({key: items[n:n + CHUNK]}, ensure_ascii=False))})
        self.send(over, tran)

    def send_cards(self, ptype, over, tran, count_type=None):
        cards = list(self.phone.cards)
        if count_type:
            self.send(count_type, tran, {1: s(str(len(cards)))})
        for card in cards:
            self.send(ptype, tran, {1: s(card)})
        self.send(over, tran)

    def answer(self, tran, done, code=0):
        self.send(OK if done else FAIL, tran, None if done else {1: i(code)})

    # ---- loads ----
    def on_20(self, tran, f):
        self.send(21, tran, {1: s(self.phone.device["imsi"])})

    def on_25(self, tran, f):
        d = self.phone.device
        self.send(26, tran, {1: s(d["manufacturer"]), 2: s(d["model"]), 3: s(d["sdk"]), 4: b(d["battery"]),
                             5: b(d["charging"]), 6: b(d["net"]), 7: b(d["netLevel"]), 8: s(d["imei"]),
                             9: b(d["simLevel"])})

    def on_1000(self, tran, f):
        self.send_cards(1001, 1002, tran, 1010)

    def on_2000(self, tran, f):
        self.send_list(2001, 2002, "MSGS", list(self.phone.sms), tran, 2010)

    def on_3000(self, tran, f):
        self.send_list(3001, 3002, "CALLLOGS", list(self.phone.calls), tran, 3010)

    def on_1037(self, tran, f):
        for name in sorted(os.listdir(self.phone.path("photos"))):
            uid = name[:-4]
            if self.phone.find(uid) >= 0:
                with open(self.phone.path(os.path.join("photos", name)), "rb") as fp:
                    self.send(1038, tran, {1: s(uid), 2: fp.read()})
        self.send(1039, tran)

    def on_3504(self, tran, f):
        self.send(3505, tran, {n + 1: q(v) for n, v in enumerate(self.phone.device["storage"])})

    def on_2700(self, tran, f):
        which = get_i(f, 1)
        if which == 1:
            self.send_cards(2701, 2702, tran)
        elif which == 2:
            self.send_list(2703, 2704, "MSGS", list(self.phone.sms), tran)
        elif which == 3:
            self.send_list(2705, 2706, "CALLLOGS", list(self.phone.calls), tran)

    # ---- contacts ----
    def on_1003(self, tran, f):
        uid = self.phone.put_contact(get_s(f, 1))
        self.send(1011, tran, {1: s(uid)}) if uid else self.answer(tran, False)

    def on_1005(self, tran, f):
        uid = self.phone.uid(get_s(f, 1))
        uid = self.phone.put_contact(get_s(f, 1), uid) if self.phone.find(uid) >= 0 else None
        self.send(1011, tran, {1: s(uid)}) if uid else self.answer(tran, False)

    def on_1004(self, tran, f):
        self.answer(tran, self.phone.remove_contact(get_s(f, 1)))

    def on_1036(self, tran, f):
        uid = get_s(f, 1)
        if self.phone.find(uid) >= 0 and 2 in f:
            with open(self.phone.photo(uid), "wb") as fp:
                fp.write(f[2])

    def on_3506(self, tran, f):
        with self.phone.lock:
            self.phone.cards.clear()
            for name in os.listdir(self.phone.path("photos")):
                os.remove(self.phone.path(os.path.join("photos", name)))
            self.phone.save()
        self.answer(tran, True)

    # ---- SMS ----
    def on_2003(self, tran, f):
        sent = [dict(m, MP=1, TYPE=40 if m.get("TYPE") == 40 else 21, DATE=m.get("DATE") or now_ms())
                for m in json.loads(get_s(f, 1))["MSGS"]]
        stored = self.phone.add_items("sms", sent)
        print("phone: SMS sent to %s" % ", ".join(m["ADR"] for m in stored), flush=True)
        self.send(2005, tran, {1: s(json.dumps({"MSGS": stored}, ensure_ascii=False))})

    def on_2004(self, tran, f):
        self.answer(tran, self.phone.remove_item("sms", get_s(f, 1)))

    def on_2011(self, tran, f):
        with self.phone.lock:
            for m in self.phone.sms:
                if str(m["ID"]) == get_s(f, 1) and m["TYPE"] == 12:
                    m["TYPE"] = 11
            self.phone.save()

    def on_3507(self, tran, f):
        with self.phone.lock:
            self.phone.sms.clear()
            self.phone.save()
        self.answer(tran, True)

    def on_3500(self, tran, f):
        self.restored(3501, "sms", json.loads(get_s(f, 1))["MSGS"], tran)

    # ---- call logs ----
    def on_3004(self, tran, f):
        self.answer(tran, self.phone.remove_item("calls", get_s(f, 1)))

    def on_3005(self, tran, f):
        with self.phone.lock:
            self.phone.calls.clear()
            self.phone.save()
        self.answer(tran, True)

    def on_3502(self, tran, f):
        self.restored(3503, "calls", json.loads(get_s(f, 1))["CALLLOGS"], tran)

    def on_4000(self, tran, f):
        number = get_s(f, 1)
        print("phone: dialling %s" % number, flush=True)
        self.phone.add_items("calls", [{"ADR": number, "TYPE": 2, "TIME_LENGTH": 0}])

    def restored(self, ptype, kind, items, tran):
        """Restored items are stored; one progress frame for every 10 (or part of 10)."""
        self.phone.add_items(kind, items)
        for _ in range(0, len(items), 10):
            self.send(ptype, tran)

    def on_2600(self, tran, f):
        self.send(2601, tran)
        return "close"


class Server:
    """The phone's port plus every local port adb forwarded to it (DIR/forward)."""

    def __init__(self, phone):
        self.phone, self.listeners = phone, {}

    def listen(self, port):
        phone = self.phone

        class Handler(socketserver.BaseRequestHandler):
            def handle(self):
                try:
                    Conn(phone, self.request).run()
                except (ConnectionError, OSError):
                    pass

        socketserver.ThreadingTCPServer.allow_reuse_address = True
        tcp = socketserver.ThreadingTCPServer((HOST, port), Handler)
        tcp.daemon_threads = True
        threading.Thread(target=tcp.serve_forever, daemon=True).start()
        return tcp

    def watch_forwards(self):
        path = self.phone.path("forward")
        while True:
            try:
                with open(path) as fp:
                    wanted = {int(l.split()[0]) for l in fp if l.strip()}
            except (OSError, ValueError):
                wanted = set()
            for port in wanted - set(self.listeners):
                try:
                    self.listeners[port] = self.listen(port)
                except OSError as e:
                    print("phone: cannot listen on forwarded port %d: %s" % (port, e), flush=True)
                    self.listeners[port] = None
            for port in set(self.listeners) - wanted:
                if self.listeners[port]:
                    self.listeners[port].shutdown()
                    self.listeners[port].server_close()
                del self.listeners[port]
            time.sleep(0.1)


def main():
    ap = argparse.ArgumentParser(description="phone helper app stand-in")
    ap.add_argument("--data", required=True, help="data folder (a new one starts from stubs/phonedata)")
    ap.add_argument("--port", type=int, default=22001, help="the helper's port on the phone (0: a free port)")
    a = ap.parse_args()
    srv = Server(Phone(a.data))
    main_port = srv.listen(a.port).server_address[1]
    print("phone %d serial %s" % (main_port, srv.phone.device["serial"]), flush=True)
    try:
        srv.watch_forwards()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
