#!/usr/bin/env python3
"""
Stand-in for the 2D code reader, for running the program without one. It offers a serial device
(a pseudo-terminal, linked as LINK, default /dev/ttyACM9) and prints the name to set as portName.
It answers every 7-byte command (05 18 op-id op-code data, check code high byte first) with ACK,
or NAK for a bad check code; picture commands (0A 05 0C / 0A 05 0D) get a 12-byte header with the
length in bytes 8..11 (little-endian) and a JPEG made by ImageMagick's convert, sent in 16-byte
pieces 2 ms apart, as a serial line delivers them.
Each line on standard input is a code: it is sent as one scan, in Shift_JIS, once reading is on
(after C0 10 03; C0 10 00 and C0 02 01 turn it off) and the reader has been idle for a moment.
The end of standard input ends the stand-in and removes LINK.
Usage: python3 stubs/reader.py [LINK]   (the program then needs stubs/libstubs.so preloaded)
"""
import os
import select
import signal
import subprocess
import sys
import time
import tty

ACK = b"\x10\x0eACK"
NAK = b"\x10\x0eNAK"
IDLE = 0.5  # seconds without commands before a scan is sent, so it never shares a read with an ACK

link = sys.argv[1] if len(sys.argv) > 1 else "/dev/ttyACM9"
picture = subprocess.run(["convert", "-size", "160x120", "xc:white", "-fill", "red", "-draw", "rectangle 0,0 47,47",
                          "-fill", "blue", "-draw", "rectangle 0,100 159,119", "jpg:-"],
                         check=True, stdout=subprocess.PIPE).stdout
master, slave = os.openpty()  # the slave stays open here too, so the master never hangs up
tty.setraw(slave)
if os.path.islink(link):
    os.unlink(link)
os.symlink(os.ttyname(slave), link)
signal.signal(signal.SIGTERM, lambda *args: sys.exit(0))


def log(text):
    print(text, file=sys.stderr, flush=True)


print(link, flush=True)
log("reader: set portName to " + link + " (" + os.ttyname(slave) + ")")
received = b""
typed = b""
codes = []
reading = False
last_command = time.monotonic()
try:
    while True:
        ready = select.select([master, sys.stdin.fileno()], [], [], 0.1)[0]
        if sys.stdin.fileno() in ready:
            chunk = os.read(sys.stdin.fileno(), 4096)
            if not chunk:
                break  # the end of the input ends the stand-in
            typed += chunk
            while b"\n" in typed:
                line, typed = typed.split(b"\n", 1)
                line = line.decode().rstrip("\r")
                if line:
                    codes.append(line.encode("cp932"))
        if master in ready:
            received += os.read(master, 4096)
            last_command = time.monotonic()
        while len(received) >= 7:
            if received[:2] != b"\x05\x18":
                received = received[1:]
                continue
            command, received = received[:7], received[7:]
            if sum(command[:5]) + (command[5] << 8 | command[6]) != 0x10000:
                log("reader: bad check code " + command.hex(" "))
                os.write(master, NAK)
            elif command[2:4] == b"\x0a\x05" and command[4] in (0x0c, 0x0d):
                log("reader: picture " + command.hex(" "))
                message = b"\x01" + bytes(7) + len(picture).to_bytes(4, "little") + picture
                for start in range(0, len(message), 16):
                    os.write(master, message[start:start + 16])
                    time.sleep(0.002)
            else:
                log("reader: command " + command.hex(" "))
                if command[2:5] == b"\xc0\x10\x03":
                    reading = True
                elif command[2:5] in (b"\xc0\x10\x00", b"\xc0\x02\x01"):
                    reading = False
                os.write(master, ACK)
        if reading and codes and time.monotonic() - last_command > IDLE:
            log("reader: scan " + codes[0].decode("cp932"))
            os.write(master, codes.pop(0))
            reading = False  # one scan per reading cycle; the program turns reading off and on again
except KeyboardInterrupt:
    pass
finally:
    if os.path.islink(link):
        os.unlink(link)
