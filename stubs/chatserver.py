#!/usr/bin/env python3
"""Stands in for the chat side the client talks to: the address dispatcher (type 30), the
registration server (validation code, register, reset password), the chat server (login, presence,
contact states, profiles, one-to-one messages, chat bars, offline messages) and the HTTP update
check. All listen on 127.0.0.1; frames are CFusionPacket's (0x02, type, tranId, body length, then
fields id:int16 len:int32 data; numbers big-endian, strings UTF-8). State (accounts, profiles,
bars, stored messages) lives in DATA/chat.json; a new data folder starts from the sample accounts
in stubs/chatdata. The login hash is GetLinkEncryCode of stubs/winapi.c (FNV-1a of challenge +
password). Registration codes are printed on the console, as an SMS gateway would send them.

    python3 stubs/chatserver.py --data DIR [--port BASE]
        dispatcher BASE, registration BASE+1, chat BASE+2, HTTP update check BASE+3
        (BASE 0: free ports, printed on the first line).
"""
import argparse, base64, http.server, json, os, random, shutil, socket, socketserver, struct
import sys, threading, time, urllib.parse

HOST = "127.0.0.1"
OK, FAIL = 1, 0
# return codes (CLoginHelper.ErrorCode): phone exists, phone unknown, wrong code, wrong password
PHONE_EXISTS, NO_SUCH_PHONE, WRONG_CODE, WRONG_PASSWORD, JOIN_FAILED = 2, 3, 4, 8, 28


def login_hash(text):
    """GetLinkEncryCode: 32-bit FNV-1a of the UTF-8 bytes, as a signed int."""
    h = 2166136261
    for c in text.encode("utf-8"):
        h = ((h ^ c) * 16777619) & 0xFFFFFFFF
    return h - (1 << 32) if h >= 1 << 31 else h


# ---- fields: encoders for sending, getters for received raw field data ----
def b(v): return struct.pack(">B", v & 0xFF)
def i(v): return struct.pack(">i", v)
def q(v): return struct.pack(">q", v)
def s(v): return v.encode("utf-8")
def get_b(f, n, d=0): return f[n][0] if n in f and f[n] else d
def get_s(f, n, d=""): return f[n].decode("utf-8", "replace") if n in f else d
def get_q(f, n, d=0): return struct.unpack(">q", f[n])[0] if n in f and len(f[n]) == 8 else d


def get_i(f, n, d=0):
    if n not in f:
        return d
    v = f[n]
    return {1: lambda: v[0], 2: lambda: struct.unpack(">h", v)[0], 4: lambda: struct.unpack(">i", v)[0],
            8: lambda: struct.unpack(">q", v)[0]}.get(len(v), lambda: d)()


def frame(ptype, tran, fields):
    body = b"".join(struct.pack(">hi", k, len(v)) + v for k, v in fields.items())
    return struct.pack(">Bhhi", 2, ptype, tran, len(body)) + body


def read_exact(sock, n):
    buf = b""
    while len(buf) < n:
        chunk = sock.recv(n - len(buf))
        if not chunk:
            raise ConnectionError
        buf += chunk
    return buf


def read_frame(sock):
    head, ptype, tran, length = struct.unpack(">Bhhi", read_exact(sock, 9))
    if head != 2 or length < 0:
        raise ConnectionError
    body, fields, pos = read_exact(sock, length), {}, 0
    while pos + 6 <= len(body):
        fid, flen = struct.unpack(">hi", body[pos:pos + 6])
        fields[fid] = body[pos + 6:pos + 6 + flen]
        pos += 6 + flen
    return ptype, tran, fields


def strings_in(node):
    """Every string value in a JSON document, in order."""
    if isinstance(node, dict):
        return [x for v in node.values() for x in strings_in(v)]
    if isinstance(node, list):
        return [x for v in node for x in strings_in(v)]
    return [node] if isinstance(node, str) else []


class Store:
    """chat.json in the data folder, rewritten after every change."""

    def __init__(self, folder):
        self.path = os.path.join(folder, "chat.json")
        if not os.path.exists(self.path):
            os.makedirs(folder, exist_ok=True)
            shutil.copy(os.path.join(os.path.dirname(os.path.abspath(__file__)), "chatdata", "chat.json"), self.path)
        with open(self.path, encoding="utf-8") as fp:
            self.d = json.load(fp)
        self.lock = threading.RLock()
        self.codes = {}  # phone -> validation code sent

    def save(self):
        with open(self.path + ".tmp", "w", encoding="utf-8") as fp:
            json.dump(self.d, fp, ensure_ascii=False, indent=1)
        os.replace(self.path + ".tmp", self.path)

    def user(self, uid):
        return self.d["users"].get(str(uid))

    def by_phone(self, phone):
        return next((u for u in self.d["users"].values() if u["phone"] == phone), None)

    def new_id(self, key):
        self.d[key] += 1
        return self.d[key]


class Server:
    def __init__(self, folder):
        self.st = Store(folder)
        self.online = {}  # user id -> Conn
        self.subs = {}  # bar id -> set of user ids watching member states
        self.ports = {}

    # ---- sending ----
    def push(self, uid, ptype, fields, tran=0):
        c = self.online.get(uid)
        if c:
            c.send(ptype, tran, fields)
        return c is not None

    def notice(self, uid, bar, send_type, content, sender, body=None):
        """A bar notice for uid, kept until it fetches its offline messages (1640)."""
        u = self.st.user(uid)
        if not u:
            return
        entry = {"TalkBarId": bar["id"], "SendType": send_type, "Content": content,
                 "TalkBarName": bar["name"], "SenderId": sender, "SenderName": self.st.user(sender)["nick"] if self.st.user(sender) else "",
                 "SendTime": str(int(time.time()))}
        if body is not None:
            entry["body"] = base64.b64encode(body).decode()
        u.setdefault("notices", []).append(entry)

    def state_of(self, uid):
        c = self.online.get(uid)
        return c.status if c else 99

    def presence(self, u, state):
        """404 to every online user who has u's phone among its contacts."""
        for other, c in list(self.online.items()):
            if other != u["id"] and u["phone"] in self.st.user(other).get("contacts", []):
                c.send(404, 0, {1: i(u["id"]), 2: s(u["phone"]), 3: b(state)})

    def bar_fields(self, bar, actor, code):
        return {1: i(bar["id"]), 2: s(bar["name"]), 3: b(bar["face"]), 4: i(actor),
                5: s(self.st.user(actor)["nick"]), 6: b(code)}

    def to_members(self, bar, ptype, fields, skip=()):
        for m in bar["members"]:
            if int(m) not in skip:
                self.push(int(m), ptype, fields)

    def bar_json(self, bar, uid=None):
        mine = bar["members"].get(str(uid), {})
        return {"BarID": bar["id"], "CreateUserID": bar["creator"], "Name": bar["name"],
                "RemarkName": mine.get("remark", ""), "Tags": bar["tags"], "Discription": bar["about"],
                "BarImageID": bar["face"], "Level": bar["level"], "IsNeedIdentify": bar["verity"],
                "IsReceiveMsg": mine.get("msg", 1), "IsReceiveImage": mine.get("pic", 1)}


class Conn:
    """One client connection to one of the three packet servers."""

    def __init__(self, srv, sock, role):
        self.srv, self.sock, self.role = srv, sock, role
        self.wlock = threading.Lock()
        self.uid, self.status, self.challenge, self.pending_uid = None, 1, None, None

    def send(self, ptype, tran, fields):
        try:
            with self.wlock:
                self.sock.sendall(frame(ptype, tran, fields))
        except OSError:
            pass

    def run(self):
        try:
            while True:
                ptype, tran, f = read_frame(self.sock)
                with self.srv.st.lock:
                    try:
                        self.handle(ptype, tran, f)
                    except Exception as e:  # a request it cannot answer leaves the connection up
                        print("type %d not answered: %r" % (ptype, e), flush=True)
        except (ConnectionError, OSError, struct.error):
            pass
        finally:
            with self.srv.st.lock:
                self.logout()
            self.sock.close()

    def logout(self):
        srv = self.srv
        if self.uid is not None and srv.online.get(self.uid) is self:
            del srv.online[self.uid]
            srv.presence(srv.st.user(self.uid), 99)
            for bar_id, watchers in srv.subs.items():
                watchers.discard(self.uid)
                bar = srv.st.d["bars"].get(str(bar_id))
                if bar and str(self.uid) in bar["members"]:
                    for w in watchers:
                        srv.push(w, 1635, {1: i(bar_id), 2: i(self.uid), 3: b(0)})
        self.uid = None

    def handle(self, t, tran, f):
        srv, st = self.srv, self.srv.st
        reply = lambda ptype, fields: self.send(ptype, tran, fields)
        ok = lambda: reply(OK, {})
        fail = lambda code: reply(FAIL, {1: i(code)})

        if self.role == "dispatcher":
            if t == 30:
                p = srv.ports
                reply(31, {1: s(HOST), 2: i(p["registration"]), 3: s(HOST), 4: i(p["chat"]),
                           5: s("http://%s:%d/RTSys/getLastVersion.action?terminalType=1" % (HOST, p["http"]))})
            return

        if self.role == "registration":
            phone = get_s(f, 1) if t in (102, 904) else get_s(f, 8)
            if t == 102:
                if not phone.isdigit() or len(phone) != 11:
                    return fail(NO_SUCH_PHONE)
                st.codes[phone] = "%06d" % random.randint(0, 999999)
                print("validation code for %s: %s" % (phone, st.codes[phone]), flush=True)
                ok()
            elif t == 100:
                if st.by_phone(phone):
                    return fail(PHONE_EXISTS)
                if not phone or st.codes.get(phone) != get_s(f, 9):
                    return fail(WRONG_CODE)
                del st.codes[phone]
                uid = st.new_id("last_user")
                st.d["users"][str(uid)] = {"id": uid, "phone": phone, "password": get_s(f, 2),
                                           "nick": phone, "sex": 0, "mood": "", "birthday": 0,
                                           "head_type": 1, "head_id": 1, "head": ""}
                st.save()
                reply(101, {1: i(uid), 2: b(1)})
            elif t == 904:
                u = st.by_phone(phone)
                if not u:
                    return fail(NO_SUCH_PHONE)
                if st.codes.get(phone) != get_s(f, 2):
                    return fail(WRONG_CODE)
                del st.codes[phone]
                u["password"] = get_s(f, 3)
                st.save()
                ok()
            return

        # ---- chat server ----
        if t == 200:
            u = st.by_phone(get_s(f, 9)) if 9 in f else st.user(get_i(f, 8))
            if not u:
                return fail(NO_SUCH_PHONE)
            self.pending_uid = u["id"]
            self.challenge = "%08x" % random.getrandbits(32)
            return reply(201, {1: s(self.challenge), 2: s("%08x" % random.getrandbits(32))})
        if t == 202:
            u = st.user(self.pending_uid) if self.challenge else None
            if not u or get_i(f, 1) != login_hash(self.challenge + u["password"]):
                return fail(WRONG_PASSWORD)
            old = srv.online.get(u["id"])
            if old and old is not self:
                old.send(251, 0, {})
                old.uid = None
                try:
                    old.sock.shutdown(socket.SHUT_RDWR)
                except OSError:
                    pass
            self.uid, self.status = u["id"], get_b(f, 2, 1)
            srv.online[self.uid] = self
            bars = [x for x in st.d["bars"].values() if str(self.uid) in x["members"]]
            reply(203, {5: b(0), 6: s(u["mood"]), 7: s(u["nick"]), 8: b(u["sex"]), 9: b(u["head_type"]),
                        10: b(u["head_id"]), 11: i(u["id"]), 12: s(u["phone"]),
                        15: b(sum(1 for x in bars if x["creator"] == self.uid)), 16: b(len(bars))})
            srv.presence(u, self.status)
            for x in bars:
                for w in srv.subs.get(x["id"], ()):
                    srv.push(w, 1635, {1: i(x["id"]), 2: i(self.uid), 3: b(1)})
            # a client without contacts sends no 260: its kept messages follow a little later
            threading.Timer(3, self.deliver_pending).start()
            return
        if t == 2:
            return reply(3, {})
        me = st.user(self.uid)
        if me is None:
            return fail(0)
        if t == 300:
            ok()
            return self.logout()
        if t == 600:
            self.status = get_b(f, 1, 1)
            ok()
            return srv.presence(me, self.status)
        if t == 260:
            try:
                phones = [x for x in strings_in(json.loads(get_s(f, 1))) if isinstance(x, str)]
            except ValueError:
                phones = []
            me["contacts"] = sorted(set(me.get("contacts", [])) | set(phones))
            states = []
            for pn in phones:
                u = st.by_phone(pn)
                states.append({"ID": u["id"] if u else 0, "PN": pn, "STATE": srv.state_of(u["id"]) if u else 0})
            reply(261, {1: s(json.dumps({"USERSTATELIST": states}, ensure_ascii=False))})
            return self.deliver_pending()
        if t == 1030:
            u = st.user(get_i(f, 2)) or st.by_phone(get_s(f, 3))
            if not u:
                return fail(NO_SUCH_PHONE)
            custom = u["head_type"] == 0 and u["head"]
            return reply(1031, {1: i(u["id"]), 2: s(u["phone"]), 3: b(0 if custom else 1),
                                4: base64.b64decode(u["head"]) if custom else b(u["head_id"]), 5: b(1),
                                6: s(u["nick"]), 7: b(u["sex"]), 8: s(u["mood"])})
        if t == 302:
            me.update(nick=get_s(f, 3), sex=get_b(f, 4), birthday=get_q(f, 5))
        elif t == 423:
            me["mood"] = get_s(f, 1)
            for other, c in list(srv.online.items()):
                if me["phone"] in st.user(other).get("contacts", []) and other != self.uid:
                    c.send(405, 0, {1: i(self.uid), 2: s(me["mood"])})
        elif t == 1035:
            me["head_type"] = get_b(f, 1)
            if me["head_type"] == 0:
                me["head"] = base64.b64encode(f.get(2, b"")).decode()
            else:
                me["head_id"] = get_b(f, 2, 1)
        elif t == 908:
            if get_s(f, 1) != me["password"]:
                return fail(WRONG_PASSWORD)
            me["password"] = get_s(f, 2)
        if t in (302, 423, 1035, 908):
            st.save()
            return ok()
        if t == 500:
            to = st.user(get_i(f, 2)) or st.by_phone(get_s(f, 6))
            if not to:
                return
            fields = {1: b(get_b(f, 1, 1)), 2: i(self.uid), 3: f.get(3, b""), 4: q(get_q(f, 4)), 5: s(me["phone"])}
            if 8 in f:
                fields[8] = i(get_i(f, 8))
            if not srv.push(to["id"], 500, fields):
                to.setdefault("pending", []).append({"sender": self.uid, "phone": me["phone"], "time": get_q(f, 4),
                                                     "body": base64.b64encode(f.get(3, b"")).decode(),
                                                     "bar": get_i(f, 8) if 8 in f else 0})
                st.save()
            return
        self.handle_bar(t, tran, f, me, reply, ok, fail)

    def deliver_pending(self):
        """One-to-one messages kept while the user was offline, as 500 frames (after its 260/261)."""
        with self.srv.st.lock:
            me = self.srv.st.user(self.uid)
            if me is None or not me.get("pending"):
                return
            for m in me.pop("pending"):
                fields = {1: b(1), 2: i(m["sender"]), 3: base64.b64decode(m["body"]), 4: q(m["time"]), 5: s(m["phone"])}
                if m.get("bar"):
                    fields[8] = i(m["bar"])
                self.send(500, 0, fields)
            self.srv.st.save()

    def handle_bar(self, t, tran, f, me, reply, ok, fail):
        srv, st = self.srv, self.srv.st
        bars = st.d["bars"]
        bar = bars.get(str(get_i(f, 2 if t == 1613 else 1))) if t not in (1600, 1607, 1618, 1627, 1631, 1640) else None
        if t == 1600:
            bid = st.new_id("last_bar")
            bars[str(bid)] = {"id": bid, "creator": self.uid, "name": get_s(f, 2), "face": get_b(f, 3),
                              "tags": get_s(f, 4, '{"BARTAGS":[]}'), "about": get_s(f, 5), "verity": get_b(f, 6),
                              "level": get_i(f, 7, 1), "members": {str(self.uid): {}}}
            st.save()
            return reply(1601, {1: i(bid), 2: s(get_s(f, 2)), 3: s(get_s(f, 5))})
        if t == 1627:
            mine = [srv.bar_json(x, self.uid) for x in bars.values() if str(self.uid) in x["members"]]
            return reply(1628, {1: i(len(mine)), 2: s(json.dumps({"BarList": mine}, ensure_ascii=False))})
        if t == 1640:
            entries, fields = [], {}
            for n in me.pop("notices", []):
                if "body" in n:
                    fid = len(fields) + 2
                    fields[fid] = base64.b64decode(n.pop("body"))
                    n["Content"] = fid
                entries.append(n)
            fields[1] = s(json.dumps({"OFFLINEMESSAGE": entries}, ensure_ascii=False) if entries else "null")
            st.save()
            return reply(1641, fields)
        if t == 1607:
            name, tags = get_s(f, 1), get_s(f, 2)
            found = [x for x in bars.values() if (not name or name in x["name"]) and (not tags or tags in x["tags"])]
            return self.search_reply(reply, found, get_i(f, 3, 1), get_i(f, 4, 10))
        if t == 1606:
            return self.search_reply(reply, [bar] if bar else [], 1, 1)
        if t == 1618:
            u = st.user(get_i(f, 1))
            return reply(1619, {1: i(u["id"]), 2: s(u["nick"]), 3: s(u["mood"]), 5: b(u["sex"])}) if u else fail(NO_SUCH_PHONE)
        if t == 1631:
            try:
                ids = [int(x["ID"]) for x in json.loads(get_s(f, 1))["USERIDLIST"]]
            except (ValueError, KeyError, TypeError):
                ids = []
            states = [{"ID": x, "STATE": 1 if x in srv.online else 0} for x in ids]
            return reply(1632, {1: s(json.dumps({"USERONLINELIST": states}))})
        if bar is None:
            return fail(JOIN_FAILED if t == 1604 else 0)
        members = bar["members"]
        if t == 1629:
            rows = [{"UserId": u["id"], "Phone": u["phone"], "NickName": u["nick"], "Heart": u["mood"],
                     "Birthday": str(u.get("birthday", 0)), "Sex": u["sex"], "SysHeadID": u["head_id"]}
                    for u in (st.user(m) for m in members) if u]
            return reply(1630, {1: i(bar["id"]), 2: i(len(rows)), 3: s(json.dumps({"GROUPMEMBER": rows}, ensure_ascii=False))})
        if t == 1615:
            mine = members.get(str(self.uid), {})
            return reply(1616, {1: i(bar["id"]), 2: i(bar["creator"]), 3: s(bar["name"]), 4: s(mine.get("remark", "")),
                                5: s(bar["tags"]), 6: s(bar["about"]), 7: b(bar["face"]), 8: b(bar["level"]),
                                9: b(bar["verity"]), 10: b(mine.get("msg", 1)), 11: b(mine.get("pic", 1))})
        if t == 1633:
            watchers = srv.subs.setdefault(bar["id"], set())
            (watchers.add if get_b(f, 2) == 1 else watchers.discard)(self.uid)
            return ok()
        if t == 1623:
            body = f.get(3, b"")
            for m, conf in members.items():
                if int(m) == self.uid or not conf.get("msg", 1) or (get_b(f, 5) and not conf.get("pic", 1)):
                    continue
                if not srv.push(int(m), 1624, {1: i(bar["id"]), 2: i(self.uid), 3: body}):
                    srv.notice(int(m), bar, 2, 0, self.uid, body)
            return st.save()
        if t == 1612:
            members.setdefault(str(self.uid), {}).update(remark=get_s(f, 3), msg=get_b(f, 4), pic=get_b(f, 5))
        elif t == 1613 and bar["creator"] == self.uid:
            bar.update(name=get_s(f, 3), face=get_b(f, 5), tags=get_s(f, 6, bar["tags"]), about=get_s(f, 7, bar["about"]),
                       verity=get_b(f, 8))
        elif t == 1602:
            try:
                ids = [int(x["ID"]) for x in json.loads(get_s(f, 3))["JOINLIST"]]
            except (ValueError, KeyError, TypeError):
                ids = []
            ids = [x for x in ids if st.user(x) and str(x) not in members]
            for x in ids:
                members[str(x)] = {}
            reply(1633, {1: i(bar["id"]), 2: s(json.dumps({"JOINEDLIST": [{"ID": x} for x in ids]}))})
            for x in ids:
                if not srv.push(x, 1603, srv.bar_fields(bar, self.uid, 5)):
                    srv.notice(x, bar, 8, "", self.uid)
                srv.to_members(bar, 1605, {1: i(bar["id"]), 2: i(x), 3: s(bar["name"]), 4: b(3), 5: s(st.user(x)["nick"])},
                               skip=(x, self.uid))
            return st.save()
        elif t == 1604:
            return self.member_change(bar, get_b(f, 3), get_i(f, 2), get_s(f, 4), reply, fail)
        elif t == 1610 and bar["creator"] == self.uid:
            who = get_i(f, 3)
            ok()
            if get_b(f, 4) == 1:
                return self.joined(bar, who, None)
            if not srv.push(who, 1603, srv.bar_fields(bar, self.uid, 7)):
                srv.notice(who, bar, 9, "", self.uid)
        elif t == 1620:
            to = get_i(f, 4)
            if not srv.push(to, 1621, {1: i(bar["id"]), 2: i(self.uid), 3: s(me["phone"]), 4: i(to), 5: s(get_s(f, 5))}):
                srv.notice(to, bar, 3, me["phone"], self.uid)
        elif t == 1622:
            to, agree = get_i(f, 2), get_b(f, 5)
            if not srv.push(to, 1634, {1: i(bar["id"]), 2: i(to), 3: s(me["phone"] if agree else ""), 4: i(self.uid), 5: b(agree)}):
                srv.notice(to, bar, 4 if agree else 5, "", self.uid)
        else:
            return fail(0)
        st.save()
        if t not in (1610,):
            ok()

    def search_reply(self, reply, found, page, size):
        size = max(size, 1)
        rows = [{"BarId": x["id"], "BarName": x["name"], "Tags": x["tags"], "BarImageID": x["face"], "Level": x["level"],
                 "IsNeedIdentify": x["verity"], "BarInstruction": x["about"], "BarCurrentNumber": len(x["members"]),
                 "BarMaxNumber": 100} for x in found[(max(page, 1) - 1) * size:max(page, 1) * size]]
        reply(1608, {1: i(len(found)), 2: i((len(found) + size - 1) // size),
                     3: s(json.dumps({"RESULTLIST": rows}, ensure_ascii=False))})

    def joined(self, bar, who, reply):
        """who becomes a member: 1603 code 3 to it, 1605 op 3 to the others."""
        srv = self.srv
        bar["members"][str(who)] = {}
        if reply:
            reply(1603, srv.bar_fields(bar, bar["creator"], 3))
        elif not srv.push(who, 1603, srv.bar_fields(bar, bar["creator"], 3)):
            srv.notice(who, bar, 7, "", bar["creator"])
        srv.to_members(bar, 1605, {1: i(bar["id"]), 2: i(who), 3: s(bar["name"]), 4: b(3),
                                   5: s(srv.st.user(who)["nick"])}, skip=(who,))
        srv.st.save()

    def member_change(self, bar, op, who, text, reply, fail):
        srv, st, members, me = self.srv, self.srv.st, bar["members"], self.uid
        # field 3 is the nickname of who left, was kicked or dismissed (the client's handlers show it)
        left = lambda uid, code: {1: i(bar["id"]), 2: i(uid), 3: s(st.user(uid)["nick"]), 4: b(code), 5: s(st.user(uid)["nick"])}
        if op == 3:  # join or ask to join
            if str(me) in members:
                return reply(1603, srv.bar_fields(bar, bar["creator"], 3))
            if bar["verity"] == 0:
                return self.joined(bar, me, reply)
            if bar["verity"] == 2:
                return fail(JOIN_FAILED)
            if not srv.push(bar["creator"], 1609, {1: i(bar["id"]), 2: i(me), 3: s(text)}):
                srv.notice(bar["creator"], bar, 6, text, me)
                st.save()
            return
        if op == 1 and str(me) in members and me != bar["creator"]:  # quit
            del members[str(me)]
            reply(1603, srv.bar_fields(bar, me, 1))
            srv.to_members(bar, 1605, left(me, 1))
            if bar["creator"] not in srv.online:
                srv.notice(bar["creator"], bar, 10, "", me)
        elif op == 2 and me == bar["creator"]:  # dismiss
            del st.d["bars"][str(bar["id"])]
            reply(1603, srv.bar_fields(bar, me, 2))
            for m in members:
                if int(m) != me and not srv.push(int(m), 1605, left(me, 2)):
                    srv.notice(int(m), bar, 11, "", me)
        elif op == 4 and me == bar["creator"] and str(who) in members and who != me:  # kick
            del members[str(who)]
            reply(1603, srv.bar_fields(bar, me, 6))
            if not srv.push(who, 1603, srv.bar_fields(bar, me, 4)):
                srv.notice(who, bar, 12, "", me)
            srv.to_members(bar, 1605, left(who, 4), skip=(me,))
        else:
            return fail(0)
        st.save()


def serve(srv, role, port):
    class Handler(socketserver.BaseRequestHandler):
        def handle(self):
            Conn(srv, self.request, role).run()

    socketserver.ThreadingTCPServer.allow_reuse_address = True
    tcp = socketserver.ThreadingTCPServer((HOST, port), Handler)
    tcp.daemon_threads = True
    srv.ports[role] = tcp.server_address[1]
    threading.Thread(target=tcp.serve_forever, daemon=True).start()


def serve_http(srv, port):
    class Update(http.server.BaseHTTPRequestHandler):
        def answer(self):
            query = urllib.parse.parse_qs(urllib.parse.urlparse(self.path).query)
            version = srv.st.d["version"]
            # the current version as the client's AutoUpdater.xml holds it; nothing when it has it
            body = b"" if query.get("currentVersion", [""])[0] == version else (
                '<?xml version="1.0" encoding="utf-8"?><AutoUpdater><UpdateInfo><Version Num="%s"/>'
                '</UpdateInfo></AutoUpdater>' % version).encode()
            self.send_response(200)
            self.send_header("Content-Type", "text/xml; charset=utf-8")
            self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            self.wfile.write(body)

        do_GET = do_POST = answer

        def log_message(self, *args):
            pass

    httpd = http.server.ThreadingHTTPServer((HOST, port), Update)
    srv.ports["http"] = httpd.server_address[1]
    threading.Thread(target=httpd.serve_forever, daemon=True).start()


def main():
    ap = argparse.ArgumentParser(description="chat-side stand-in")
    ap.add_argument("--data", required=True, help="data folder (chat.json; a new one starts from stubs/chatdata)")
    ap.add_argument("--port", type=int, default=9100, help="dispatcher port; the others follow it (0: free ports)")
    a = ap.parse_args()
    srv = Server(a.data)
    for n, role in enumerate(("dispatcher", "registration", "chat")):
        serve(srv, role, a.port + n if a.port else 0)
    serve_http(srv, a.port + 3 if a.port else 0)
    print("dispatcher %(dispatcher)d registration %(registration)d chat %(chat)d http %(http)d" % srv.ports, flush=True)
    try:
        threading.Event().wait()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
