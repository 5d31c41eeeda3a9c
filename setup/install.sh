#!/bin/bash
# Installs the run-time data as the programs expect it (see README): the data root
# CommonApplicationData/LorroMex2 (/usr/share/LorroMex2 under Mono) with data/ copied into it,
# Bin linked to the build output, and the registry value HKLM\Software\LorroMex 2\Path.
set -e
repo="$(cd "$(dirname "$0")/.." && pwd)"
root=/usr/share/LorroMex2
mkdir -p "$root"
# the state files folder (FmInstPath.StateFilePath: start date, counter), made by AppInstall.Install on Windows
mkdir -p /usr/share/FStat
cp -r "$repo/data/." "$root/"
ln -sfn "$repo/bin/Debug" "$root/Bin"
csharp -e 'Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\LorroMex 2").SetValue("Path", "/usr/share/LorroMex2");' > /dev/null
