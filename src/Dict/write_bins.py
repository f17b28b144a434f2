#!/usr/bin/env python3
"""Writes the embedded dictionaries (Dict/<Language>.bin) and thesauri (Thes/<Language>.bin) from
Debian's word lists, in the format that SpellCheck.loadDictionary and Thesaurus.loadThesaurus read.
Needs: apt-get install wamerican wspanish witalian wfrench wngerman naist-jdic-utf8 mythes-en-us mythes-es
Run: python3 src/Dict/write_bins.py"""
import os, re, zlib

HERE = os.path.dirname(os.path.abspath(__file__))
DICTS = {"English": "/usr/share/dict/american-english", "Spanish": "/usr/share/dict/spanish",
         "Italian": "/usr/share/dict/italian", "French": "/usr/share/dict/french",
         "German": "/usr/share/dict/ngerman", "Japanese": "/usr/share/chasen/dic/naist-jdic-utf8/naist-jdic.dic"}
THESAURI = {"English": ("/usr/share/mythes/th_en_US_v2.dat", "utf-8"),
            "Spanish": ("/usr/share/mythes/th_es_ES_v2.dat", "iso-8859-1")}


def deflate(text, limit):
    data = text.encode("utf-8")
    assert len(data) <= limit, "too large for the loader's buffer"
    c = zlib.compressobj(9, zlib.DEFLATED, -15)
    return c.compress(data) + c.flush()


def units(w):  # length in UTF-16 code units, as C# counts it
    return len(w.encode("utf-16-le")) // 2


def encode_words(words, lo, d):
    """Each word after the first: chr(d + t) and the rest after the common prefix with the word
    before, t being how many characters of that word to cut; a space and the whole word where
    chr(d + t) would not be a cut character."""
    out, prev = [], None
    for w in words:
        if prev is None:
            out.append(w)
        else:
            p = len(os.path.commonprefix([prev, w]))
            t = len(prev) - p
            out.append(chr(d + t) + w[p:] if d + t < lo and chr(d + t) not in " -" else " " + w)
        prev = w
    return "".join(out)


def write_dict(lang, source):
    text = open(source, encoding="utf-8").read()
    if lang == "Japanese":
        words = re.findall(r"\(見出し語 \((\S+) \d+\)\)", text)
    else:
        words = text.split("\n")
    lo, d = ("A", ord("0")) if lang == "English" else ("a", ord("A"))
    if lang != "English":
        words = [w.lower() for w in words]
    words = sorted({w for w in words if w and units(w) < 149 and all(
        (c >= lo or c == "-") and ord(c) < 0x10000 for c in w)})
    with open(os.path.join(HERE, lang + ".bin"), "wb") as f:
        f.write(deflate(encode_words(words, ord(lo), d), 9999899))
    print(lang, len(words), "words")


def write_thesaurus(lang, source, encoding):
    lines = open(source, encoding=encoding).read().split("\n")
    groups, i = [], 1
    while i < len(lines) and lines[i]:
        head, _, count = lines[i].partition("|")
        senses = lines[i + 1:i + 1 + int(count)]
        i += 1 + int(count)
        syns = []
        for sense in senses:
            for s in sense.split("|")[1:]:
                if "(antonym)" in s:
                    continue
                s = re.sub(r"\s*\([^)]*\)", "", s).strip()
                if s and "," not in s and s != head and s not in syns:
                    syns.append(s)
        if syns and "," not in head:
            groups.append(head + "," + "".join(s + "," for s in syns))
    with open(os.path.join(HERE, "..", "Thes", lang + ".bin"), "wb") as f:
        f.write(deflate("\n".join(groups), 99999899))
    print(lang, len(groups), "groups")


for lang, source in DICTS.items():
    write_dict(lang, source)
for lang, (source, encoding) in THESAURI.items():
    write_thesaurus(lang, source, encoding)
