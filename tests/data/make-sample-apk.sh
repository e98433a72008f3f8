#!/bin/bash
# Builds tests/data/sample.apk, the sample input of the aapt stand-in (aapt.exe d badging), with
# Debian's aapt: a tiny framework package defines the android: attributes the manifest uses
# (there is no android.jar here), then the app is packed from its manifest, labels and icons.
set -e
out="$(cd "$(dirname "$0")" && pwd)/sample.apk"
w=$(mktemp -d); trap 'rm -rf "$w"' EXIT; cd "$w"
mkdir -p fw/res/values res/values res/values-en res/values-zh-rCN res/drawable-mdpi res/drawable-hdpi
echo '<manifest package="android" />' > fw/AndroidManifest.xml
attrs=""; public=""
for a in label:0x01010001:string icon:0x01010002:reference minSdkVersion:0x0101020c:integer versionCode:0x0101021b:integer versionName:0x0101021c:string; do
  IFS=: read n id f <<< "$a"
  attrs+="<attr name=\"$n\" format=\"$f\" />"; public+="<public type=\"attr\" name=\"$n\" id=\"$id\" />"
done
echo "<resources>$attrs$public</resources>" > fw/res/values/attrs.xml
aapt package -f -x -M fw/AndroidManifest.xml -S fw/res -F fw.apk
cat > AndroidManifest.xml <<'XML'
<manifest xmlns:android="http://schemas.android.com/apk/res/android" package="com.example.sample"
    android:versionCode="3" android:versionName="1.2">
  <uses-sdk android:minSdkVersion="8" />
  <application android:label="@string/app_name" android:icon="@drawable/icon" />
</manifest>
XML
echo '<resources><string name="app_name">Sample</string></resources>' > res/values/strings.xml
echo '<resources><string name="app_name">Sample</string></resources>' > res/values-en/strings.xml
echo '<resources><string name="app_name">样例</string></resources>' > res/values-zh-rCN/strings.xml
python3 - <<'PY'
import struct, zlib
def png(n, path):
    chunk = lambda t, d: struct.pack(">I", len(d)) + t + d + struct.pack(">I", zlib.crc32(t + d))
    raw = b"".join(b"\0" + b"\x33\x99\xcc" * n for _ in range(n))
    open(path, "wb").write(b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", n, n, 8, 2, 0, 0, 0))
                           + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))
png(48, "res/drawable-mdpi/icon.png"); png(72, "res/drawable-hdpi/icon.png")
PY
aapt package -f -M AndroidManifest.xml -S res -I fw.apk -F "$out"
