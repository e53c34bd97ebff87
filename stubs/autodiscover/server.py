#!/usr/bin/env python3
"""Stand-in Exchange autodiscover endpoint (plain old XML) for ElveZa's tests and example.

It answers POST requests on https://localhost from the mailboxes given at start: the settings with
the mailbox's EWS URL when the Basic credentials are the address and its password, 401 otherwise,
an error answer for an unknown address, a 302 redirection for a mailbox given one (until the
request reaches the redirection's path) and a delay before answering for a mailbox given one.
"""
import argparse
import base64
import ssl
import time
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit
from xml.sax.saxutils import escape

RESPONSE = ('<?xml version="1.0" encoding="utf-8"?>\n'
            '<Autodiscover xmlns="http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006">'
            '<Response xmlns="http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a">'
            '%s</Response></Autodiscover>')
SETTINGS = ('<Account><AccountType>email</AccountType><Action>settings</Action>'
            '<Protocol><Type>EXCH</Type><EwsUrl>%s</EwsUrl></Protocol></Account>')
ERROR = '<Error><ErrorCode>500</ErrorCode><Message>%s</Message></Error>'


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'
    mailboxes, redirects, delays = {}, {}, {}

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length', 0)))
        try:
            email = ET.fromstring(body).find('.//{*}EMailAddress').text.strip().lower()
        except (ET.ParseError, AttributeError):
            return self.answer(400, b'')
        mailbox = self.mailboxes.get(email)
        auth = self.headers.get('Authorization', '')
        user, _, password = base64.b64decode(auth[6:]).decode().partition(':') if auth.startswith('Basic ') else ('', '', None)
        if password is None or (mailbox and (user.lower() != email or password != mailbox[0])):
            return self.answer(401, b'', {'WWW-Authenticate': 'Basic realm="autodiscover"'})
        time.sleep(self.delays.get(email, 0))
        redirect = self.redirects.get(email)
        if redirect and urlsplit(redirect).path != urlsplit(self.path).path:
            return self.answer(302, b'', {'Location': redirect})
        content = SETTINGS % escape(mailbox[1]) if mailbox else ERROR % 'The e-mail address cannot be found.'
        self.answer(200, (RESPONSE % content).encode(), {'Content-Type': 'text/xml; charset=utf-8'})

    def answer(self, status, body, headers={}):
        try:
            self.send_response(status)
            for name, value in headers.items():
                self.send_header(name, value)
            self.send_header('Content-Length', str(len(body)))
            self.end_headers()
            self.wfile.write(body)
        except ConnectionError:
            pass  # the client gave up, as a cancelled autodiscover does


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument('--cert', required=True)
    parser.add_argument('--key', required=True)
    parser.add_argument('--mailbox', nargs=3, action='append', default=[], metavar=('EMAIL', 'PASSWORD', 'EWSURL'))
    parser.add_argument('--redirect', nargs=2, action='append', default=[], metavar=('EMAIL', 'URL'))
    parser.add_argument('--delay', nargs=2, action='append', default=[], metavar=('EMAIL', 'SECONDS'))
    args = parser.parse_args()
    Handler.mailboxes = {email.lower(): (password, url) for email, password, url in args.mailbox}
    Handler.redirects = {email.lower(): url for email, url in args.redirect}
    Handler.delays = {email.lower(): float(seconds) for email, seconds in args.delay}

    server = ThreadingHTTPServer(('localhost', 443), Handler)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(args.cert, args.key)
    server.socket = context.wrap_socket(server.socket, server_side=True)
    print('autodiscover stand-in on https://localhost', flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
