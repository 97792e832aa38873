#!/bin/sh
# Stand-in for the vendor's message server (203.0.113.5:1024 in the code; galrarel.ini [param]
# tcpszerver = 127.0.0.1), written for this project's local runs. It is Debian's netcat-openbsd:
# it accepts one connection after the other and prints what arrives (the heartbeat, UNINSTALL and
# DELETE records, fields separated by CR) on stdout. It answers nothing.
#   sh stubs/vendor/tcp.sh > vendor-tcp.log      (read it with: tr '\r' '\n' < vendor-tcp.log)
exec nc -lk 127.0.0.1 1024 < /dev/null
