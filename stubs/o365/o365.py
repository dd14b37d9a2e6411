#!/usr/bin/env python3
"""Stands in for Office 365: Microsoft Graph REST (graph.microsoft.com), the Azure AD sign-in endpoints
(login.microsoftonline.com, client-credentials flow as MSAL uses it) and Exchange Web Services
(outlook.office365.com/EWS/Exchange.asmx), for tests. One HTTPS server for the three host names, which start.sh
points at this machine by /etc/hosts lines. Tenants, app registrations, users and groups come from tenants.json;
a token is issued only to a matching client id and secret, carries its tenant and audience (Graph or EWS) and is
checked on every call. Mailboxes (folders and items) live in memory and under the data folder, one file an item:
<data>/<mailbox mail>/<folder path>/<item id>.json (Graph: the JSON as posted, plus attachments added later) or
.eml/.ics (EWS MIME content). Folder ids derive from the folder path, so a restart reads the data folder back.
Usage: o365.py [--data DIR] [--tenants FILE] [--cert CRT --key KEY] [--port 443]; O365_DATA also sets the data folder."""
import argparse, base64, hashlib, json, os, re, secrets, ssl, sys, threading, time, traceback, uuid
from datetime import datetime, timezone, timedelta
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, unquote, parse_qsl, urlencode
import xml.etree.ElementTree as ET

GRAPH, LOGIN, OUTLOOK = 'graph.microsoft.com', 'login.microsoftonline.com', 'outlook.office365.com'
AUD = {'https://graph.microsoft.com': 'graph', 'https://outlook.office365.com': 'ews', 'https://outlook.office.com': 'ews'}
NS = {'s': 'http://schemas.xmlsoap.org/soap/envelope/', 'm': 'http://schemas.microsoft.com/exchange/services/2006/messages',
      't': 'http://schemas.microsoft.com/exchange/services/2006/types'}
# well-known folders of every mailbox: name -> (display name, parent, class, hidden)
WK = {'msgfolderroot': ('Top of Information Store', None, 'root', False), 'inbox': ('Inbox', 'msgfolderroot', 'mail', False),
      'drafts': ('Drafts', 'msgfolderroot', 'mail', False), 'sentitems': ('Sent Items', 'msgfolderroot', 'mail', False),
      'deleteditems': ('Deleted Items', 'msgfolderroot', 'mail', False), 'junkemail': ('Junk Email', 'msgfolderroot', 'mail', False),
      'outbox': ('Outbox', 'msgfolderroot', 'mail', False), 'archive': ('Archive', 'msgfolderroot', 'mail', False),
      'conversationhistory': ('Conversation History', 'msgfolderroot', 'mail', False), 'scheduled': ('Scheduled', 'msgfolderroot', 'mail', False),
      'syncissues': ('Sync Issues', 'msgfolderroot', 'mail', True), 'conflicts': ('Conflicts', 'syncissues', 'mail', True),
      'localfailures': ('Local Failures', 'syncissues', 'mail', True), 'serverfailures': ('Server Failures', 'syncissues', 'mail', True),
      'calendar': ('Calendar', 'msgfolderroot', 'calendar', False), 'contacts': ('Contacts', 'msgfolderroot', 'contacts', False),
      'tasks': ('Tasks', 'msgfolderroot', 'tasks', False)}
# Graph folder collections: segment -> (folder class, default parent, item segment)
KIND = {'mailfolders': ('mail', 'msgfolderroot', 'messages'), 'contactfolders': ('contacts', 'contacts', 'contacts'),
        'calendars': ('calendar', 'calendar', 'events'), 'todo/lists': ('tasks', 'tasks', 'tasks')}
EWSTAG = {'calendar': 'CalendarFolder', 'tasks': 'TasksFolder', 'contacts': 'ContactsFolder'}
IPF = {'mail': 'IPF.Note', 'calendar': 'IPF.Appointment', 'tasks': 'IPF.Task', 'contacts': 'IPF.Contact'}
RX = re.compile(r'users/([^/]+)/(mailfolders|contactfolders|calendars|todo/lists)(?:/([^/]+))?'
                r'(?:/(childfolders|messages|contacts|events|tasks)(?:/([^/]+)/attachments(/createuploadsession)?)?)?')
TEN, TOK, UPL, MBX, LOCK, A = [], {}, {}, {}, threading.RLock(), None


class E(Exception):
    def __init__(s, st, code, msg): s.st, s.code, s.msg = st, code, msg


def iso(d): return d.strftime('%Y-%m-%dT%H:%M:%SZ')
def now(): return datetime.now(timezone.utc)
def js(o, st=200, h=None): return st, dict({'Content-Type': 'application/json; charset=utf-8'}, **(h or {})), json.dumps(o, ensure_ascii=False).encode()
def gi(d, k): return next((v for n, v in d.items() if n.lower() == k.lower()), None) if isinstance(d, dict) else None
def esc(s): return (s or '').replace('&', '&amp;').replace('<', '&lt;').replace('>', '&gt;').replace('"', '&quot;')
def safe(n): return re.sub(r'[\\/:*?"<>|\x00-\x1f]', '_', n).strip().rstrip('.') or '_'
def out(d): return {k: v for k, v in d.items() if not k.startswith('_')}


class Mailbox:
    def __init__(s, user):
        s.user, s.mail, s.f, s.items = user, user['mail'].lower(), {}, {}
        s.dir = os.path.join(A.data, s.mail)
        for w, (n, p, c, h) in WK.items(): s.add(n, s.wk(p) if p else None, c, h, w)
        s.load(s.wk('msgfolderroot'))

    def wk(s, w): return next((f for f in s.f.values() if f['wk'] == w), None)
    def kids(s, f): return [k for k in s.f.values() if k['parent'] == f['id']]
    def path(s, f): return os.path.join(s.dir, f['path'])

    def add(s, name, parent, cls, hidden=False, wk=None):
        path = os.path.join(parent['path'], safe(name)) if parent else ''
        fid = hashlib.sha1(f'{s.mail}/{path}'.lower().encode()).hexdigest()
        if fid not in s.f:
            s.f[fid] = {'id': fid, 'name': name, 'parent': parent and parent['id'], 'cls': cls, 'hidden': hidden, 'wk': wk, 'path': path}
            os.makedirs(s.path(s.f[fid]), exist_ok=True)
        return s.f[fid]

    def load(s, f):  # reads folders and items back from the data folder
        for n in sorted(os.listdir(s.path(f))):
            if os.path.isdir(os.path.join(s.path(f), n)):
                k = next((k for k in s.kids(f) if safe(k['name']) == n), None) or s.add(n, f, f['cls'] if f['cls'] != 'root' else 'mail')
                s.load(k)
            elif '.' in n[1:]:
                i, x = n.rsplit('.', 1)
                s.items[i] = {'f': f['id'], 'ext': x}

    def create(s, parent, name, cls=None, hidden=False):
        if not isinstance(name, str) or not name.strip(): raise E(400, 'ErrorInvalidRequest', 'The folder name is missing.')
        if any(k['name'].lower() == name.lower() for k in s.kids(parent)):
            raise E(409, 'ErrorFolderExists', 'A folder with the specified name already exists.')
        return s.add(name, parent, cls or (parent['cls'] if parent['cls'] != 'root' else 'mail'), bool(hidden))

    def file(s, i): return os.path.join(s.path(s.f[s.items[i]['f']]), f"{i}.{s.items[i]['ext']}")

    def put(s, f, data, ext):
        i = secrets.token_hex(16)
        s.items[i] = {'f': f['id'], 'ext': ext}
        s.write(i, data)
        return i

    def write(s, i, data):
        with open(s.file(i), 'wb') as o: o.write(data if isinstance(data, bytes) else json.dumps(data, ensure_ascii=False).encode())

    def item(s, i, f=None):
        if i not in s.items or (f and s.items[i]['f'] != f['id']): raise E(404, 'ErrorItemNotFound', 'The specified object was not found in the store.')
        return i

    def attach(s, i, att):
        with open(s.file(i), 'rb') as r: d = json.load(r)
        att = dict(att, id=secrets.token_hex(12))
        d['attachments'] = (d.get('attachments') or []) + [att]
        s.write(i, d)
        return att

    def move(s, i, f):
        src, n = s.file(s.item(i)), secrets.token_hex(16)
        s.items[n] = {'f': f['id'], 'ext': s.items.pop(i)['ext']}
        os.replace(src, s.file(n))
        return n


def tenant(t):
    t = (t or '').lower()
    return next((x for x in TEN if x['id'].lower() == t or t in [d.lower() for d in x.get('domains', [])]), None)


def user(ten, key):
    k = (key or '').lower()
    u = next((u for u in ten['users'] if k in [str(u.get(f) or '').lower() for f in ('id', 'userPrincipalName', 'mail')]), None)
    if not u: raise E(404, 'Request_ResourceNotFound', f"Resource '{key}' does not exist or one of its queried reference-property objects are not present.")
    return u


def mailbox(u):
    if u.get('_noMailbox') or not u.get('mail'):
        raise E(404, 'MailboxNotEnabledForRESTAPI', 'The mailbox is either inactive, soft-deleted, or is hosted on-premise.')
    if u['mail'].lower() not in MBX: MBX[u['mail'].lower()] = Mailbox(u)
    return MBX[u['mail'].lower()]


def auth(h, aud):
    a = h.headers.get('Authorization') or ''
    t = TOK.get(a[7:].strip()) if a[:7].lower() == 'bearer ' else None
    if not a[7:].strip(): raise E(401, 'InvalidAuthenticationToken', 'Access token is empty.')
    if not t: raise E(401, 'InvalidAuthenticationToken', 'Access token validation failure. Invalid token.')
    if t[3] < time.time(): raise E(401, 'InvalidAuthenticationToken', 'Lifetime validation failed, the token is expired.')
    if t[2] != aud: raise E(401, 'InvalidAuthenticationToken', 'Access token validation failure. Invalid audience.')
    return tenant(t[0])


# ---- sign-in (login.microsoftonline.com) ----
def aad(st, err, n, msg):
    return js({'error': err, 'error_description': f'AADSTS{n}: {msg}\r\nTimestamp: {iso(now())}', 'error_codes': [n],
               'timestamp': iso(now()), 'trace_id': str(uuid.uuid4()), 'correlation_id': str(uuid.uuid4())}, st)


def login(h, m, path, q, body):
    seg = [x for x in path.split('/') if x]
    t, rest = (seg or [''])[0], '/'.join(seg[1:]).lower()
    if rest == 'discovery/instance':
        return js({'tenant_discovery_endpoint': f'https://{LOGIN}/{t}/v2.0/.well-known/openid-configuration', 'api-version': '1.1',
                   'metadata': [{'preferred_network': LOGIN, 'preferred_cache': LOGIN, 'aliases': [LOGIN]}]})
    ten = tenant(t)
    if not ten and t.lower() not in ('common', 'organizations'):
        return aad(400, 'invalid_tenant', 90002, f"Tenant '{t}' not found. Check to make sure you have the correct tenant ID and are signing into the correct cloud.")
    tid = ten['id'] if ten else '{tenantid}'
    if rest.endswith('.well-known/openid-configuration'):
        v, b = ('/v2.0' if rest.startswith('v2.0') else ''), f'https://{LOGIN}/{tid}'
        return js({'token_endpoint': f'{b}/oauth2{v}/token', 'authorization_endpoint': f'{b}/oauth2{v}/authorize',
                   'issuer': f'{b}/v2.0' if v else f'https://sts.windows.net/{tid}/', 'jwks_uri': f'{b}/discovery{v}/keys',
                   'token_endpoint_auth_methods_supported': ['client_secret_post', 'client_secret_basic'],
                   'response_types_supported': ['code', 'id_token', 'token'], 'scopes_supported': ['openid'],
                   'subject_types_supported': ['pairwise'], 'id_token_signing_alg_values_supported': ['RS256']})
    if m != 'POST' or rest not in ('oauth2/v2.0/token', 'oauth2/token'): raise E(404, 'NotFound', 'Not found.')
    f = dict(parse_qsl(body.decode()))
    cid, sec = f.get('client_id'), f.get('client_secret')
    if (h.headers.get('Authorization') or '').startswith('Basic '):
        cid, _, sec = base64.b64decode(h.headers['Authorization'][6:]).decode().partition(':')
    if f.get('grant_type') != 'client_credentials':
        return aad(400, 'unsupported_grant_type', 70003, 'The app requested an unsupported grant type.')
    if not ten: return aad(400, 'invalid_request', 900023, 'Specified tenant identifier is neither a valid DNS name, nor a valid external domain.')
    app = next((a for a in ten['apps'] if a['clientId'].lower() == (cid or '').lower()), None)
    if not app: return aad(400, 'unauthorized_client', 700016, f"Application with identifier '{cid}' was not found in the directory '{ten['displayName']}'.")
    if sec != app['secret']: return aad(401, 'invalid_client', 7000215, 'Invalid client secret provided. Ensure the secret being sent in the request is the client secret value.')
    res = f.get('resource') if rest == 'oauth2/token' else next((s[:-9] for s in f.get('scope', '').split() if s.endswith('/.default')), '')
    aud = AUD.get((res or '').rstrip('/').lower())
    if not aud: return aad(400, 'invalid_scope', 70011, f"The provided value for the input parameter 'scope' is not valid. The scope {f.get('scope', res)} is not valid.")
    tok = secrets.token_urlsafe(48)
    TOK[tok] = (ten['id'], app['clientId'], aud, time.time() + 3599)
    return js({'token_type': 'Bearer', 'expires_in': 3599, 'ext_expires_in': 3599, 'access_token': tok})


# ---- Graph (graph.microsoft.com) ----
def page(h, vals, q):
    top, skip = max(1, min(999, int(q.get('$top') or 100))), int(q.get('$skiptoken') or 0)
    r = {'value': vals[skip:skip + top]}
    if skip + top < len(vals):
        p = urlsplit(h.path)
        qs = [(k, v) for k, v in parse_qsl(p.query) if k.lower() != '$skiptoken'] + [('$skiptoken', skip + top)]
        r['@odata.nextLink'] = f'https://{GRAPH}{p.path}?{urlencode(qs, safe="$")}'
    return js(r)


def gfolder(mb, f):
    if f['cls'] == 'calendar':
        return {'id': f['id'], 'name': f['name'], 'color': 'auto', 'hexColor': '', 'changeKey': f['id'][:16], 'isDefaultCalendar': f['wk'] == 'calendar',
                'canShare': True, 'canViewPrivateItems': True, 'canEdit': True, 'isTallyingResponses': True, 'isRemovable': f['wk'] != 'calendar',
                'allowedOnlineMeetingProviders': ['teamsForBusiness'], 'defaultOnlineMeetingProvider': 'teamsForBusiness',
                'owner': {'name': mb.user['displayName'], 'address': mb.mail}}
    if f['cls'] == 'tasks':
        return {'id': f['id'], 'displayName': f['name'], 'isOwner': True, 'isShared': False, 'wellknownListName': 'defaultList' if f['wk'] else 'none'}
    d = {'id': f['id'], 'displayName': f['name'], 'parentFolderId': f['parent'] or ''}
    if f['cls'] != 'contacts':
        d.update(childFolderCount=len(mb.kids(f)), unreadItemCount=0, isHidden=f['hidden'],
                 totalItemCount=sum(1 for i in mb.items.values() if i['f'] == f['id']))
    return d


def gitem(mb, f, b):
    if not isinstance(b, dict): raise E(400, 'BadRequest', 'Empty Payload. JSON content expected.')
    i = mb.put(f, b, 'json')
    return js(dict({k: v for k, v in b.items() if k != 'attachments'}, id=i, parentFolderId=f['id']), 201)


def graph(h, m, path, q, body):
    ten = auth(h, 'graph')
    ver, _, p = path.lower().strip('/').partition('/')
    if ver not in ('v1.0', 'beta'): raise E(400, 'BadRequest', f'Invalid version: {ver}')
    try: b = json.loads(body) if body else {}
    except ValueError: raise E(400, 'BadRequest', 'Unable to read JSON request payload. Please ensure Content-Type header is set and payload is of valid JSON format.')
    if m == 'GET' and p in ('users', 'groups'): return page(h, [out(x) for x in ten[p]], q)
    r = re.fullmatch(r'users/([^/]+)(/mailboxsettings|/contacts)?', p)
    if r and m == 'GET' and r[2] != '/contacts':
        u = user(ten, r[1])
        if not r[2]: return js(out(u))
        mb = mailbox(u)
        return js({'archiveFolder': mb.wk('archive')['id'], 'timeZone': 'UTC', 'language': {'locale': u.get('preferredLanguage') or 'en-US'},
                   'dateFormat': 'yyyy-MM-dd', 'timeFormat': 'HH:mm', 'userPurpose': 'user'})
    if r and m == 'POST' and r[2] == '/contacts':
        mb = mailbox(user(ten, r[1]))
        return gitem(mb, mb.wk('contacts'), b)
    r = RX.fullmatch(p)
    if not r: raise E(400, 'BadRequest', f"Resource not found for the segment '{p.split('/')[-1]}'.")
    mb = mailbox(user(ten, r[1]))
    cls, root, sub_item = KIND[r[2]]
    fid, sub, iid, ups = r[3], r[4], r[5], r[6]
    if fid in (None, 'delta()') and not sub:
        if m == 'GET':
            fs = [f for f in mb.f.values() if f['cls'] == cls] if cls in ('calendar', 'tasks') else mb.kids(mb.wk(root))
            fs = [f for f in fs if f['cls'] == cls and (not f['hidden'] or q.get('includehiddenfolders', '').lower() == 'true')]
            if fid: return js({'value': [gfolder(mb, f) for f in fs], '@odata.deltaLink': f'https://{GRAPH}/{ver}/{p}?$deltatoken={len(fs)}'})
            return page(h, [gfolder(mb, f) for f in fs], q)
        if m == 'POST' and not fid:
            return js(gfolder(mb, mb.create(mb.wk(root), gi(b, 'name' if cls == 'calendar' else 'displayName'), cls, gi(b, 'isHidden'))), 201)
    f = mb.wk(fid) if fid in WK and (WK[fid][2] == cls or (cls == 'mail' and fid == 'msgfolderroot')) else mb.f.get(fid)
    if not f or f['cls'] not in (cls, 'root' if cls == 'mail' else cls):
        raise E(404, 'ErrorItemNotFound', 'The specified object was not found in the store.')
    if m == 'GET' and not sub: return js(gfolder(mb, f))
    if sub == 'childfolders' and cls in ('mail', 'contacts') and not iid:
        if m == 'POST': return js(gfolder(mb, mb.create(f, gi(b, 'displayName'), cls, gi(b, 'isHidden'))), 201)
        if m == 'GET':
            return page(h, [gfolder(mb, k) for k in mb.kids(f) if not k['hidden'] or q.get('includehiddenfolders', '').lower() == 'true'], q)
    if sub == sub_item and m == 'POST':
        if not iid: return gitem(mb, f, b)
        mb.item(iid, f)
        if not ups: return js(out(dict({k: v for k, v in mb.attach(iid, b).items() if k != 'contentBytes'})), 201)
        a = gi(b, 'AttachmentItem') or {}
        if not isinstance(gi(a, 'size'), int) or gi(a, 'size') <= 0 or not gi(a, 'name'):
            raise E(400, 'ErrorInvalidParameter', 'The attachment item needs a name and a size.')
        sid, exp = secrets.token_hex(20), iso(now() + timedelta(days=1))
        UPL[sid] = {'mb': mb, 'i': iid, 'att': a, 'size': gi(a, 'size'), 'buf': bytearray(), 'exp': exp}
        return js({'uploadUrl': f'https://{OUTLOOK}/upload/{sid}', 'expirationDateTime': exp, 'nextExpectedRanges': ['0-']}, 201)
    raise E(405, 'Request_BadRequest', f'The {m} method is not supported on this resource.')


def upload(h, m, path, body):  # chunk PUTs to an upload session; the session id in the URL authorizes them
    sid = path.rstrip('/').split('/')[-1].lower()
    s = UPL.get(sid)
    if m != 'PUT' or not s: raise E(404, 'ErrorItemNotFound', 'The upload session was not found or has expired.')
    r = re.fullmatch(r'bytes (\d+)-(\d+)/(\d+)', (h.headers.get('Content-Range') or '').strip())
    if not r or int(r[1]) != len(s['buf']) or int(r[2]) - int(r[1]) + 1 != len(body) or int(r[3]) != s['size']:
        raise E(416, 'InvalidContentRange', f"The Content-Range header does not match the next expected range {len(s['buf'])}-.")
    s['buf'] += body
    if len(s['buf']) < s['size']: return js({'expirationDateTime': s['exp'], 'nextExpectedRanges': [f"{len(s['buf'])}-{s['size'] - 1}"]})
    del UPL[sid]
    a = s['mb'].attach(s['i'], dict({'@odata.type': '#microsoft.graph.fileAttachment'}, **{k: v for k, v in s['att'].items() if k.lower() != 'attachmenttype'},
                                    contentBytes=base64.b64encode(bytes(s['buf'])).decode()))
    return 201, {'Location': f"https://{GRAPH}/v1.0/users/{s['mb'].mail}/messages/{s['i']}/attachments/{a['id']}"}, b''


# ---- EWS (outlook.office365.com/EWS/Exchange.asmx) ----
def xfolder(f, kids=None):
    t = EWSTAG.get(f['cls'], 'Folder')
    return (f'<t:{t}><t:FolderId Id="{f["id"]}" ChangeKey="AQAAAA=="/><t:FolderClass>{IPF.get(f["cls"], "IPF.Note")}</t:FolderClass>'
            f'<t:DisplayName>{esc(f["name"])}</t:DisplayName><t:ChildFolderCount>{len(kids or [])}</t:ChildFolderCount></t:{t}>')


def fref(mb, el):  # el: a t:FolderId or t:DistinguishedFolderId, or an element holding one
    if el is not None and not el.tag.endswith('}FolderId') and not el.tag.endswith('}DistinguishedFolderId'): el = el[0] if len(el) else None
    f = None if el is None else (mb.wk if el.tag.endswith('DistinguishedFolderId') else mb.f.get)((el.get('Id') or '').lower())
    if not f: raise E(404, 'ErrorFolderNotFound', 'The specified folder could not be found in the store.')
    return f


def ews_op(mb, name, op):
    g = lambda p: op.find(p, NS)
    if name == 'GetFolder': return [(lambda e: (lambda f: f'<m:Folders>{xfolder(f, mb.kids(f))}</m:Folders>')(fref(mb, e)), list(g('m:FolderIds')))]
    if name == 'FindFolder':
        def find(e):
            ks = mb.kids(fref(mb, e))
            return (f'<m:RootFolder TotalItemsInView="{len(ks)}" IncludesLastItemInRange="true"><t:Folders>'
                    + ''.join(xfolder(k, mb.kids(k)) for k in ks) + '</t:Folders></m:RootFolder>')
        return [(find, list(g('m:ParentFolderIds')))]
    if name == 'CreateFolder':
        def mk(e):
            t = e.tag.split('}')[1]
            cls = next((c for c, n in EWSTAG.items() if n == t), None) or next((c for c, n in IPF.items() if n == e.findtext('t:FolderClass', '', NS)), None)
            f = mb.create(fref(mb, g('m:ParentFolderId')), e.findtext('t:DisplayName', '', NS), cls)
            return f'<m:Folders><t:{EWSTAG.get(f["cls"], "Folder")}><t:FolderId Id="{f["id"]}" ChangeKey="AQAAAA=="/></t:{EWSTAG.get(f["cls"], "Folder")}></m:Folders>'
        return [(mk, list(g('m:Folders')))]
    if name == 'CreateItem':
        def mk(e):
            f = fref(mb, g('m:SavedItemFolderId')) if g('m:SavedItemFolderId') is not None else mb.wk('drafts')
            mime = e.findtext('t:MimeContent', None, NS)
            if not mime: raise E(400, 'ErrorMimeContentInvalid', 'The item has no MIME content.')
            data = base64.b64decode(mime)
            ext = 'ics' if data.lstrip(b'\xef\xbb\xbf \r\n\t').upper().startswith(b'BEGIN:VCALENDAR') else 'eml'
            t = e.tag.split('}')[1]
            return f'<m:Items><t:{t}><t:ItemId Id="{mb.put(f, data, ext)}" ChangeKey="CQAAAA=="/></t:{t}></m:Items>'
        return [(mk, list(g('m:Items')))]
    if name == 'MoveItem':
        return [(lambda e: f'<m:Items><t:Item><t:ItemId Id="{mb.move(mb.item((e.get("Id") or "").lower()), fref(mb, g("m:ToFolderId")))}" ChangeKey="CQAAAA=="/></t:Item></m:Items>',
                 list(g('m:ItemIds')))]
    raise E(400, 'ErrorInvalidRequest', f'The request {name} is not supported.')


def ews(h, m, path, q, body):
    if m != 'POST' or path.lower().rstrip('/') != '/ews/exchange.asmx': raise E(404, 'NotFound', 'Not found.')
    ten = auth(h, 'ews')
    try:
        env = ET.fromstring(body)
        op = env.find('s:Body', NS)[0]
    except (ET.ParseError, IndexError, TypeError):
        return soapfault('The request failed schema validation.')
    name = op.tag.split('}')[1]
    smtp = env.findtext('s:Header/t:ExchangeImpersonation/t:ConnectingSID/t:PrimarySmtpAddress', None, NS) or h.headers.get('X-AnchorMailbox')
    msgs = []
    try:
        mb = mailbox(user(ten, smtp))
        for fn, els in ews_op(mb, name, op):
            for e in els:
                try: msgs.append(f'<m:{name}ResponseMessage ResponseClass="Success"><m:ResponseCode>NoError</m:ResponseCode>{fn(e)}</m:{name}ResponseMessage>')
                except E as x: msgs.append(ewserr(name, x.code, x.msg))
    except E as x:
        msgs = [ewserr(name, x.code if x.code.startswith('Error') else 'ErrorNonExistentMailbox',
                       x.msg if x.code.startswith('Error') else f"The SMTP address '{smtp}' has no mailbox associated with it.")]
    return soap(f'<m:{name}Response><m:ResponseMessages>{"".join(msgs)}</m:ResponseMessages></m:{name}Response>')


def ewserr(name, code, msg):
    return (f'<m:{name}ResponseMessage ResponseClass="Error"><m:MessageText>{esc(msg)}</m:MessageText>'
            f'<m:ResponseCode>{code}</m:ResponseCode><m:DescriptiveLinkKey>0</m:DescriptiveLinkKey></m:{name}ResponseMessage>')


def soap(inner, st=200):
    x = (f'<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="{NS["s"]}" xmlns:m="{NS["m"]}" xmlns:t="{NS["t"]}"><s:Header>'
         f'<t:ServerVersionInfo MajorVersion="15" MinorVersion="20" MajorBuildNumber="0" MinorBuildNumber="0" Version="V2018_01_08"/>'
         f'</s:Header><s:Body>{inner}</s:Body></s:Envelope>')
    return st, {'Content-Type': 'text/xml; charset=utf-8'}, x.encode()


def soapfault(msg): return soap(f'<s:Fault><faultcode>s:Client</faultcode><faultstring>{esc(msg)}</faultstring></s:Fault>', 500)


class H(BaseHTTPRequestHandler):
    protocol_version, timeout = 'HTTP/1.1', 300

    def setup(s):
        s.request.settimeout(s.timeout)
        s.request.do_handshake()
        super().setup()

    def go(s, m):
        n = int(s.headers.get('Content-Length') or 0)
        body, host = s.rfile.read(n) if n else b'', (s.headers.get('Host') or '').split(':')[0].lower()
        u = urlsplit(s.path)
        path, q = unquote(u.path), {k.lower(): v for k, v in parse_qsl(u.query)}
        try:
            with LOCK:
                if host == LOGIN: r = login(s, m, path, q, body)
                elif host == GRAPH: r = graph(s, m, path, q, body)
                elif host == OUTLOOK and path.lower().startswith('/upload/'): r = upload(s, m, path, body)
                elif host == OUTLOOK: r = ews(s, m, path, q, body)
                else: raise E(404, 'NotFound', f'Unknown host {host}.')
        except E as e:
            if host == OUTLOOK and e.st == 401: r = 401, {'WWW-Authenticate': 'Bearer', 'X-MS-Diagnostics': f'2000001;reason="{e.msg}"'}, b''
            else: r = js({'error': {'code': e.code, 'message': e.msg, 'innerError': {'date': iso(now()), 'request-id': str(uuid.uuid4())}}}, e.st)
        except Exception as e:
            traceback.print_exc()
            r = js({'error': {'code': 'InternalServerError', 'message': str(e)}}, 500)
        st, hd, data = r
        s.send_response(st)
        for k, v in dict(hd, **{'Content-Length': str(len(data))}).items(): s.send_header(k, v)
        s.end_headers()
        if m != 'HEAD': s.wfile.write(data)

    def do_GET(s): s.go('GET')
    def do_POST(s): s.go('POST')
    def do_PUT(s): s.go('PUT')
    def do_PATCH(s): s.go('PATCH')
    def do_DELETE(s): s.go('DELETE')


def main():
    global A
    d = os.path.dirname(os.path.abspath(__file__))
    ap = argparse.ArgumentParser(description='Office 365 stand-in (Graph REST, sign-in, EWS)')
    ap.add_argument('--data', default=os.environ.get('O365_DATA') or os.path.join(d, 'data'))
    ap.add_argument('--tenants', default=os.path.join(d, 'tenants.json'))
    ap.add_argument('--cert', default=os.path.join(d, 'state', 'server.crt'))
    ap.add_argument('--key', default=os.path.join(d, 'state', 'server.key'))
    ap.add_argument('--host', default='127.0.0.1')
    ap.add_argument('--port', type=int, default=443)
    A = ap.parse_args()
    os.makedirs(A.data, exist_ok=True)
    with open(A.tenants, encoding='utf-8') as r: TEN.extend(json.load(r)['tenants'])
    srv = ThreadingHTTPServer((A.host, A.port), H)
    ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    ctx.load_cert_chain(A.cert, A.key)
    srv.socket = ctx.wrap_socket(srv.socket, server_side=True, do_handshake_on_connect=False)
    srv.handle_error = lambda req, addr: print(f'{addr}: {sys.exc_info()[1]!r}', file=sys.stderr)
    print(f'o365 stand-in on {A.host}:{A.port}, data {A.data}', file=sys.stderr, flush=True)
    srv.serve_forever()


if __name__ == '__main__':
    main()
