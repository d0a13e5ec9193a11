namespace TimeLoop { }
