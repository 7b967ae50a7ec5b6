document.title += " (signed in)";
