#!/bin/bash
# Printer stand-in: Mono's print preview refuses to draw without an installed printer, so this
# makes a CUPS cups-pdf queue named PDF the default printer. Starts cupsd when it is not running.
# Safe to run again. Needs root (Debian's cups and cups-pdf).
set -e
pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
for i in $(seq 50); do LC_ALL=C lpstat -r 2>/dev/null | grep -qx "scheduler is running" && break; sleep 0.2; done
lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d PDF
