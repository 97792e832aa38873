#!/usr/bin/python3
# Stand-in for the vendor's FTP server (ftp://203.0.113.10 in the code), written for this project's
# local runs and tests. It is Debian's python3-pyftpdlib serving one folder, by default
# stubs/vendor/ftp/ beside this file, with the two logins the program uses:
#   FTP_USER / FTP_PASSWORD                              Regisztral (regker/), check_ftp, vaneujabbverzio
#   uploader@files.example / FTP_PASSWORD_PLACEHOLDER    MessageForm (uzen/<name>_<MACHINE>.OLV)
# Folders: regker/ (the list check_ftp takes, requests Regisztral uploads), uzen/ (vendor messages
# <name>.TXT, read receipts .OLV). It holds no registration or licence for any machine and no newer
# galrarel<NN>_setup.exe. Every command that lists, fetches, stores or deletes is printed on stderr.
#   /usr/bin/python3 stubs/vendor/ftp.py [folder] [port]      (port 21 needs root; galrarel.ini
#   [param] ftpszerver = ftp://127.0.0.1, or ftp://127.0.0.1:<port> for another port)
import os
import sys

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

mappa = os.path.abspath(sys.argv[1] if len(sys.argv) > 1 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "ftp"))
port = int(sys.argv[2]) if len(sys.argv) > 2 else 21
for alm in ("regker", "uzen"):
    os.makedirs(os.path.join(mappa, alm), exist_ok=True)

authorizer = DummyAuthorizer()
authorizer.add_user("FTP_USER", "FTP_PASSWORD", mappa, perm="elrdw")
authorizer.add_user("uploader@files.example", "FTP_PASSWORD_PLACEHOLDER", mappa, perm="elw")

FTPHandler.authorizer = authorizer
FTPHandler.log_cmds_list = FTPHandler.log_cmds_list + ["NLST", "LIST"]
FTPServer(("127.0.0.1", port), FTPHandler).serve_forever()
