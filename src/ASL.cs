namespace ASL { }
