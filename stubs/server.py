#!/usr/bin/env python3
"""Stand-in for the retailer service and its sign-in service (the user pool), in one process.

POST /auth           {username, password} or {username, refreshToken}
                     -> {IdToken, AccessToken, RefreshToken}, or 400 {message}
GET  /shoppers/{id}  200 when the shopper is known, else 404           (needs a token)
POST /receipts       stores the receipt and prints its JSON on stdout  (needs a token)
GET  /update         the address of a newer installer, or "Nah"
GET  /downloads/...  generated installer bytes
"""
import argparse, json, secrets, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

parser = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
parser.add_argument('--port', type=int, default=8080)
parser.add_argument('--user', action='append', default=[], metavar='NAME:PASSWORD')
parser.add_argument('--shopper', action='append', default=[], metavar='ID')
parser.add_argument('--update-version', metavar='X.Y.Z')
args = parser.parse_args()

users = dict(u.split(':', 1) for u in args.user)
shoppers = set(args.shopper)
id_tokens, refresh_tokens = set(), {}
receipts = []


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body, content_type='application/json'):
        data = body if isinstance(body, bytes) else (json.dumps(body) if content_type == 'application/json' else body).encode()
        self.send_response(status)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(data)))
        self.send_header('Connection', 'close')
        self.end_headers()
        self.wfile.write(data)

    def signed_in(self):
        token = self.headers.get('Authorization', '')
        if token.startswith('Bearer '):
            token = token[7:]
        if token in id_tokens:
            return True
        self.answer(401, {'message': 'Unauthorized'})
        return False

    def body(self):
        return json.loads(self.rfile.read(int(self.headers.get('Content-Length', 0))) or b'{}')

    def do_POST(self):
        if self.path == '/auth':
            request = self.body()
            name = request.get('username')
            if 'password' in request:
                if name not in users or users[name] != request['password']:
                    return self.answer(400, {'message': 'Incorrect username or password.'})
            elif refresh_tokens.get(request.get('refreshToken')) != name:
                return self.answer(400, {'message': 'Invalid Refresh Token'})
            tokens = {'IdToken': secrets.token_hex(16), 'AccessToken': secrets.token_hex(16)}
            tokens['RefreshToken'] = request.get('refreshToken') or secrets.token_hex(16)
            id_tokens.add(tokens['IdToken'])
            refresh_tokens[tokens['RefreshToken']] = name
            return self.answer(200, tokens)
        if self.path == '/receipts':
            if self.signed_in():
                receipt = self.body()
                receipts.append(receipt)
                print(json.dumps(receipt), flush=True)
                self.answer(200, {'id': receipt.get('id')})
            return
        self.answer(404, {'message': 'Not found'})

    def do_GET(self):
        if self.path.startswith('/shoppers/'):
            if self.signed_in():
                known = self.path[len('/shoppers/'):] in shoppers
                self.answer(200 if known else 404, {'known': known})
        elif self.path == '/update':
            if args.update_version:
                url = 'http://%s/downloads/solremex-Setup-x86-R%s.msi' % (self.headers.get('Host'), args.update_version)
            else:
                url = 'Nah'
            self.answer(200, url, 'text/plain')
        elif self.path.startswith('/downloads/'):
            self.answer(200, bytes(range(256)) * 256, 'application/octet-stream')
        else:
            self.answer(404, {'message': 'Not found'})

    def log_message(self, format, *values):
        sys.stderr.write('%s\n' % (format % values))


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', args.port), Handler).serve_forever()
