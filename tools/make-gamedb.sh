#!/usr/bin/env bash
# Makes Assets/StreamingAssets/game.db again with the game's own CREATE_DB path: the Player, built with the switch
# CREATE_DB, starts in a folder holding a copy of Assets without game.db, goes from the start screen through
# Loading (DataMgr.InitDBTable builds the 13 tables and their default rows from the shipped config) and quits
# there, before the hub hands out its first-day rewards; the save it made is the new game.db.
set -euo pipefail
cd "$(dirname "$0")/.."
work=$(mktemp -d)
cp -r Assets "$work/"
rm -f "$work/Assets/StreamingAssets/game.db"
dotnet build Player -p:DefineConstants=CREATE_DB -o "$work/bin" >/dev/null
printf 'wait 16\nclick GameStart OnClickEnter\nquit\n' |
  (cd "$work" && GAME_PERSISTENT_DATA_PATH="$work/save" dotnet bin/Player.dll >/dev/null)
cp "$work/save/game.db" Assets/StreamingAssets/game.db
rm -rf "$work"
echo "Assets/StreamingAssets/game.db made again"
