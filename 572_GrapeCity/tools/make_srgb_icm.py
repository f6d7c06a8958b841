#!/usr/bin/env python3
# Writes src/Ex/Resources/sRGB.icm, the sRGB colour profile that OutputIntent.CreateDefaultForPdfA embeds (the
# library's resource "sRGB.icm", which no part ships): an ICC v2.1 display profile, RGB to PCS XYZ, with the
# IEC 61966-2.1 primaries adapted to D50 (Bradford) and the sRGB tone curve sampled at 1024 points.
import struct, sys, os

def s15f16(v):
    return struct.pack('>i', int(round(v * 65536)))

def xyz(x, y, z):
    return b'XYZ ' + b'\0' * 4 + s15f16(x) + s15f16(y) + s15f16(z)

def curv(n=1024):
    out = []
    for i in range(n):
        c = i / (n - 1)
        lin = c / 12.92 if c <= 0.04045 else ((c + 0.055) / 1.055) ** 2.4
        out.append(int(round(lin * 65535)))
    return b'curv' + b'\0' * 4 + struct.pack('>I', n) + struct.pack('>%dH' % n, *out)

def desc(text):
    a = text.encode('ascii') + b'\0'
    # textDescriptionType: ASCII, then empty Unicode and ScriptCode parts
    return (b'desc' + b'\0' * 4 + struct.pack('>I', len(a)) + a + struct.pack('>II', 0, 0)
            + struct.pack('>HB', 0, 0) + b'\0' * 67)

def text(t):
    return b'text' + b'\0' * 4 + t.encode('ascii') + b'\0'

trc = curv()
tags = [
    (b'desc', desc('sRGB IEC61966-2.1')),
    (b'cprt', text('No copyright, use freely')),
    (b'wtpt', xyz(0.9642, 1.0, 0.8249)),
    (b'rXYZ', xyz(0.4361, 0.2225, 0.0139)),
    (b'gXYZ', xyz(0.3851, 0.7169, 0.0971)),
    (b'bXYZ', xyz(0.1431, 0.0606, 0.7141)),
    (b'rTRC', trc), (b'gTRC', trc), (b'bTRC', trc),
]
table = struct.pack('>I', len(tags))
data = b''
offset = 128 + 4 + 12 * len(tags)
placed = {}
for sig, body in tags:
    if id(body) in placed:          # the three tone curves share one element
        off = placed[id(body)]
    else:
        while (offset + len(data)) % 4:
            data += b'\0'
        off = offset + len(data)
        placed[id(body)] = off
        data += body
    table += sig + struct.pack('>II', off, len(body))
while len(data) % 4:
    data += b'\0'
size = 128 + len(table) + len(data)
header = (struct.pack('>I', size) + b'\0' * 4 + bytes([2, 0x10, 0, 0]) + b'mntr' + b'RGB ' + b'XYZ '
          + struct.pack('>6H', 2000, 1, 1, 0, 0, 0) + b'acsp' + b'\0' * 4 + struct.pack('>I', 0)
          + b'\0' * 8 + b'\0' * 8 + struct.pack('>I', 0)
          + s15f16(0.9642) + s15f16(1.0) + s15f16(0.8249) + b'\0' * 4)
header += b'\0' * (128 - len(header))
assert len(header) == 128
path = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src', 'Ex', 'Resources', 'sRGB.icm')
with open(path, 'wb') as f:
    f.write(header + table + data)
print(path, size)
