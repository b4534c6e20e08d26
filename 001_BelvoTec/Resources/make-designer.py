#!/usr/bin/env python3
"""Makes Resource.designer.cs (class BelvoTec.Resource, as Xamarin generates it) with Debian's aapt.

aapt wants lower-case file names, so the resources are copied to a temporary res/ folder with lower-case names and the
code's names are put back from the original file and entry names. Needs: apt-get install aapt android-framework-res.
Run from anywhere: python3 001_BelvoTec/Resources/make-designer.py
"""
import os, re, glob, shutil, subprocess, tempfile

HERE = os.path.dirname(os.path.abspath(__file__))
APP = os.path.dirname(HERE)
FRAMEWORK = "/usr/share/android-framework-res/framework-res.apk"
KINDS = {"anim": "Animation", "animator": "Animator", "array": "Array", "attr": "Attribute", "color": "Color",
         "dimen": "Dimension", "drawable": "Drawable", "id": "Id", "layout": "Layout", "menu": "Menu",
         "mipmap": "Mipmap", "string": "String", "style": "Style", "xml": "Xml"}

def main():
    names = {}  # lower-case name -> name as written
    tmp = tempfile.mkdtemp()
    res = os.path.join(tmp, "res")
    for path in glob.glob(os.path.join(HERE, "*", "*")):
        folder = os.path.basename(os.path.dirname(path))
        if not os.path.isfile(path) or folder.startswith("."):
            continue
        base = os.path.basename(path)
        stem = base.split(".")[0]
        names.setdefault(stem.lower(), stem)
        os.makedirs(os.path.join(res, folder), exist_ok=True)
        shutil.copy(path, os.path.join(res, folder, base.lower()))
    gen = os.path.join(tmp, "gen")
    os.makedirs(gen)
    subprocess.run(["aapt", "package", "-f", "-m", "-J", gen, "-M", os.path.join(APP, "Properties", "AndroidManifest.xml"),
                    "-S", res, "-I", FRAMEWORK], check=True)
    java = open(glob.glob(os.path.join(gen, "**", "R.java"), recursive=True)[0]).read()
    out = ["// Made by Resources/make-designer.py from aapt's R.java: do not edit by hand.",
           "namespace BelvoTec", "{", "    public partial class Resource", "    {"]
    for kind, body in re.findall(r"public static final class (\w+) \{(.*?)\n    \}", java, re.S):
        if kind == "styleable":
            continue
        files = kind in ("anim", "animator", "drawable", "layout", "menu", "mipmap", "xml")
        out.append("        public partial class %s" % KINDS.get(kind, kind.capitalize()))
        out.append("        {")
        for name, value in re.findall(r"public static final int (\w+)=(0x[0-9a-f]+);", body):
            out.append("            public const int %s = %s;" % (names.get(name.lower(), name) if files else name, value))
        out.append("        }")
    out += ["    }", "}", ""]
    open(os.path.join(HERE, "Resource.designer.cs"), "w").write("\n".join(out))
    shutil.rmtree(tmp)

main()
