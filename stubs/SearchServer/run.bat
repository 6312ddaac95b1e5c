@echo off
rem Starts the search server over the index in ..\solr\index on port 8983; it runs until it is ended.
"%~dp0SearchServer.exe"
