#!/usr/bin/env python3
"""Builds src/Localized.resx from the generated resource class src/Localized.Designer.cs: each
string's text is the one its property's comment gives ("Looks up a localized string similar to X").
Run from Valvaren.Hrs.Mpr/: python3 make_resx.py"""
import html, re
from xml.sax.saxutils import escape

PROP = re.compile(r'((?:[ \t]*///[^\n]*\n)*)[ \t]*(?:public|internal) static string (\w+) \{\s*get \{.*?GetString\("(\w+)"', re.S)

found = {}
for doc, prop, key in PROP.findall(open('src/Localized.Designer.cs', encoding='utf-8').read()):
    lines = [l.strip()[3:].strip() for l in doc.splitlines()]
    text = ' '.join(l for l in lines if l and not l.startswith('<'))
    m = re.match(r'Looks up a localized string similar to (.*)\.$', text, re.S)
    found.setdefault(key, html.unescape(m.group(1)) if m else key)

with open('src/Localized.resx', 'w', encoding='utf-8') as out:
    out.write('<?xml version="1.0" encoding="utf-8"?>\n<root>\n'
              '  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>\n'
              '  <resheader name="version"><value>2.0</value></resheader>\n'
              '  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>\n'
              '  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>\n')
    for key in sorted(found):
        out.write('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (key, escape(found[key])))
    out.write('</root>\n')
