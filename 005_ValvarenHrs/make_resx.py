#!/usr/bin/env python3
"""Builds Localized.resx and Resource.resx from the generated resource classes: each string's text
is the one its property's comment gives ("Looks up a localized string similar to X"); a property
without that comment gets the words of its key (e.g. _closeMagnifyingGlassName -> "close magnifying
glass name"). Run from 005_ValvarenHrs/: python3 make_resx.py"""
import glob, html, re
from xml.sax.saxutils import escape

PROP = re.compile(r'((?:[ \t]*///[^\n]*\n)*)[ \t]*internal static string (\w+) \{\s*get \{.*?GetString\("(\w+)"', re.S)

def entries(files):
    found = {}
    for path in files:
        for doc, prop, key in PROP.findall(open(path, encoding='utf-8').read()):
            lines = [l.strip()[3:].strip() for l in doc.splitlines()]
            text = ' '.join(l for l in lines if l and not l.startswith('<'))
            m = re.match(r'Looks up a localized string similar to (.*)\.$', text, re.S)
            if m:
                value = html.unescape(m.group(1))
            else:
                value = re.sub(r'(?<=[a-z0-9])(?=[A-Z])', ' ', key.strip('_')).lower()
            found.setdefault(key, value)
    return found

def write(path, found):
    with open(path, 'w', encoding='utf-8') as out:
        out.write('<?xml version="1.0" encoding="utf-8"?>\n<root>\n'
                  '  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>\n'
                  '  <resheader name="version"><value>2.0</value></resheader>\n'
                  '  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>\n'
                  '  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>\n')
        for key in sorted(found):
            out.write('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (key, escape(found[key])))
        out.write('</root>\n')

write('src/Localized.resx', entries(sorted(glob.glob('src/Localized*.cs'))))
write('src/Resource.resx', entries(['src/Resource.Designer.cs']))
