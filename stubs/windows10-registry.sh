#!/usr/bin/env bash
# Stand-in for the registry of a stock Windows 10 machine, in the files where Mono keeps its
# registry: the machine hives in FOLDER/registry (for MONO_REGISTRY_PATH) and HKEY_CURRENT_USER in
# FOLDER/home/.mono/registry (for HOME). It holds the build number under
# HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion (CurrentBuildNumber), every key that the
# feature table of W10AntiSpyDll names, and the This PC folder shortcuts that Windows shows by
# default.
#   usage: windows10-registry.sh BUILD FOLDER
set -euo pipefail
build=${1:?usage: windows10-registry.sh BUILD FOLDER}
folder=${2:?usage: windows10-registry.sh BUILD FOLDER}
table=$(dirname "$0")/../W10AntiSpyDll/src/W10AntiSpy.cs

# Makes the key for a path such as HKLM\SOFTWARE\Microsoft and prints its folder. Mono names
# each key's folder in lower case.
key() {
  local path=${1%\\} root
  case ${path%%\\*} in
    HKEY_LOCAL_MACHINE|HKLM) root=$folder/registry/LocalMachine ;;
    HKEY_CURRENT_USER|HKCU) root=$folder/home/.mono/registry/CurrentUser ;;
    HKEY_CLASSES_ROOT) root=$folder/registry/ClassesRoot ;;
    HKEY_USERS) root=$folder/registry/Users ;;
    *) echo "unknown hive in $path" >&2; return 1 ;;
  esac
  local dir=$root/$(printf '%s' "${path#*\\}" | tr '\\' '/' | tr '[:upper:]' '[:lower:]')
  mkdir -p "$dir"
  printf '%s\n' "$dir"
}

grep -o '@"HK[^"]*"' "$table" | sed 's/^@"//; s/"$//' | sort -u | while IFS= read -r path; do
  key "$path" > /dev/null
done
grep -o 'folderToDelete = "{[^"]*}"' "$table" | grep -o '{[^}]*}' | sort -u | while IFS= read -r shortcut; do
  key "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\MyComputer\\NameSpace\\$shortcut" > /dev/null
done
currentversion=$(key 'HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion')
printf '<values>\n<value name="CurrentBuildNumber"\ntype="string">%s</value>\n</values>\n' "$build" > "$currentversion/values.xml"
echo "Windows 10 build $build: MONO_REGISTRY_PATH=$folder/registry HOME=$folder/home"
