@echo off
rem Update: UpdateLoadingViewModel unpacks the package into Zip, starts this file and closes IxroLix.exe.
rem Wait for IxroLix.exe to end, copy Zip over the program folder, start the program again.
cd /d "%~dp0"
:wait
tasklist /fi "imagename eq IxroLix.exe" | find /i "IxroLix.exe" >nul
if not errorlevel 1 (
    timeout /t 1 /nobreak >nul
    goto wait
)
xcopy Zip . /e /y /q >nul
start "" "IxroLix.exe"
