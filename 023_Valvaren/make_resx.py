#!/usr/bin/env python3
"""Builds 023's Localized.resx and Resources.resx from its generated resource classes. Each string's
text is the one its property's comment gives ("Looks up a localized string similar to X"). The
cursors (byte[] resources) are not in the sources: each gets the same blank placeholder, a valid
32x32 cursor with every pixel transparent and its hot spot in the middle. Byte-array resources
need the binary .resources form (MSBuild's resx compiler takes only strings for net48 without
System.Resources.Extensions), so Resources.resx is compiled with Mono's resgen.
Run from 023_Valvaren/: python3 make_resx.py"""
import base64, html, re, struct, subprocess
from xml.sax.saxutils import escape

STRING = re.compile(r'((?:[ \t]*///[^\n]*\n)*)[ \t]*internal static string (\w+)\s*\{\s*get\s*\{.*?GetString\("(\w+)"', re.S)
BYTES = re.compile(r'internal static byte\[\] (\w+)\s*\{\s*get\s*\{.*?GetObject\("(\w+)"', re.S)

HEADER = ('<?xml version="1.0" encoding="utf-8"?>\n<root>\n'
          '  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>\n'
          '  <resheader name="version"><value>2.0</value></resheader>\n'
          '  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>\n'
          '  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>\n')

def strings(path):
    found = {}
    for doc, prop, key in STRING.findall(open(path, encoding='utf-8-sig').read()):
        text = ' '.join(l.strip()[3:].strip() for l in doc.splitlines())
        m = re.search(r'Looks up a localized string similar to (.*?)\.\s*(</summary>|$)', text, re.S)
        found.setdefault(key, html.unescape(m.group(1)) if m else key)
    return found

def blank_cursor():
    size = 32
    xor = bytes(size * size // 8)
    and_mask = b'\xff' * (size * size // 8)
    header = struct.pack('<IiiHHIIiiII', 40, size, size * 2, 1, 1, 0, len(xor) + len(and_mask), 0, 0, 2, 0)
    palette = b'\x00\x00\x00\x00\xff\xff\xff\x00'
    image = header + palette + xor + and_mask
    directory = struct.pack('<HHH', 0, 2, 1) + struct.pack('<BBBBHHII', size, size, 0, 0, size // 2, size // 2, len(image), 22)
    return directory + image

def write(path, strings_found, bytes_keys):
    with open(path, 'w', encoding='utf-8') as out:
        out.write(HEADER)
        for key in sorted(strings_found):
            out.write('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (key, escape(strings_found[key])))
        cursor = base64.b64encode(blank_cursor()).decode('ascii')
        for key in sorted(bytes_keys):
            out.write('  <data name="%s" type="System.Byte[], mscorlib"><value>%s</value></data>\n' % (key, cursor))
        out.write('</root>\n')

write('src/Hrs/Framework/Localized.resx', strings('src/Hrs/Framework/Localized.Designer.cs'), [])
write('src/Hrs/Framework/Resources.resx', {}, [k for _, k in BYTES.findall(open('src/Hrs/Framework/Resources.Designer.cs', encoding='utf-8-sig').read())])
subprocess.check_call(['resgen', 'src/Hrs/Framework/Resources.resx', 'src/Hrs/Framework/Resources.resources'])
