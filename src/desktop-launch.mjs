import { spawn } from "node:child_process";
import { readFileSync } from "node:fs";
import { resolve } from "node:path";

// Opens the page that desktop-package.json names in the system's browser.
const page = resolve(JSON.parse(readFileSync("desktop-package.json", "utf8")).main);
// cmd parses its own command line: the page goes in quotes so an '&' in its folder stays part of it.
const opener = process.platform === "win32"
  ? spawn("cmd", ["/c", "start", '""', `"${page}"`], { stdio: "inherit", windowsVerbatimArguments: true })
  : spawn("xdg-open", [page], { stdio: "inherit" });
opener.on("error", (error) => {
  process.stderr.write(error.message + "\n");
  process.exit(1);
});
opener.on("exit", (code) => process.exit(code ?? 1));
