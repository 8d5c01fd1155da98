// Stand-in for the camera maker's native OBRONEX64.dll (the acoustic imaging camera's snapshot SDK) and for
// the handheld camera that its remote control session talks to. The OBRONEX C# wrapper (002_dotnet) loads it
// by DllImport("OBRONEX64.dll") through NLSDKFFI64; obronex.targets builds it under that name into the output
// folder. It exports, with C linkage, exactly the functions that the wrapper classes call, written from those
// callers. Every value it gives is read from the snapshot file or computed from the file's data.
//
// Marshalling (.NET on Linux): a C# bool is a 4-byte int; string arguments are UTF-16 (char16_t*); a returned
// string is a BSTR: malloc'ed 8-byte prefix (4 unused bytes, then the uint32 byte length), the UTF-16 text and
// a 0 char16_t, returned as the address after the prefix (.NET frees it). Every call that can fail clears the
// SDK's last error on entry and sets it when it fails; obronex_get_last_error gives "" when there is none.
//
// THE SNAPSHOT FILE (.nlz) is this stand-in's own plain UTF-8 text:
//   nlz: 1                      the first line, always
//   KEY: VALUE                  one per line, any order; blank lines and lines starting with '#' are skipped
//   matrices: N COUNT RATE_US   then COUNT sound pressure level matrices (dB), each N lines of N numbers, row 0
//                               first: one matrix every RATE_US microseconds (N <= 110, see below)
//   video: W H FPS COUNT        then COUNT video frames, each H lines of W pixels written as hex rrggbb
//   audio: RATE COUNT           then COUNT audio samples (any number per line) at RATE samples per second
// The three blocks and `type` are required; numbers in blocks are separated by white space.
// Scalar keys (text escapes backslash, newline and tab as \\, \n, \t; absent numbers read as 0 and absent
// enumerations as their first name):
//   type                 level | leak | pd | leak_size | mechanical
//   created_unixtime     creation time, UTC seconds;  created_offset_min: the camera's UTC offset in minutes
//   label, currency, camera_mode, serial_number, device_label, software_version, comments: text
//   camera_type          SI124 | SI2 | SI1
//   threshold_db, calibration_db, distance_m: the acoustic image's threshold, the calibration, the distance
//   dynamic_range        share (0..1] of a matrix's SPL span (max - min) that the acoustic image shows
//   zoom                 digital zoom of the shown video and acoustic image about their centre (1 if under 1)
//   latitude, longitude, gps_dilution: the GPS fix (a snapshot has a location when both coordinates are there)
//   heatmap_multimode    0 | 1;  heatmap_colormode: 0 default, 2 strength (colour map) | 1 location (one hue)
//   leak:  leak_size_lpmin (the leak the camera measured, l/min of gas_type), gas_type (AIR, HYDROGEN, ... as
//          in LeakSnapshot.GasTypes), allowed_gas_types (names, comma separated), cost_mode (energy | volume |
//          mass), energy_cost (per kWh), volume_cost (per m3), mass_cost (per kg), specific_power (kW per
//          m3/min), utilization_hours (per day), utilization_days (per week), utilization_weeks (per year)
//   pd:    voltage_kv, location, mains_hz (the grid frequency that phases the pattern), pd_severity_min,
//          pd_severity_max, pd_description, pd_recommendation
//   mechanical: analysis_us (the analysis position, written by SetAnalysisPosition)
// Repeated keys keep their order and hold two fields split by one tab:
//   input: NAME<tab>VALUE  (user input data)     blob: KEY<tab>HEX BYTES  (vendor blobs)
//   pd_location: NAME<tab>CHILDREN  (available PD locations, a tree flattened depth first)
//   pd_class: NAME<tab>CONFIDENCE  (the camera's PD classification)
//
// WHAT IS COMPUTED. For a frame time t (microseconds) the matrix is number t / RATE_US and the video frame
// number t * FPS / 1e6, both held at the last one. Max SPL: the matrix's maximum; its location: row * 110 +
// column (the wrapper splits it by ACOUSTIC_BITMAP_DIMENSION = 110). Dynamic range in dB: the share times the
// matrix's max - min. Acoustic image (the video's size): cells at or over max(threshold_db, max - dynamic range
// in dB) in a blue-to-red colour map with alpha rising from 1/2 to 1 with level, the rest transparent, the
// matrix stretched over the frame. Blended image: the video frame under the acoustic image by its alpha.
// Zoom crops about the centre; the "without zoom" placements ignore it; scale factors: the video's is the
// zoom, the acoustic image's the zoom times W / N (frame pixels per matrix cell). Cover image: the zoomed video
// frame at time 0 resampled to the target size. Pixels are laid out as System.Drawing keeps them: rgb8 is B,G,R;
// rgbx8 B,G,R,255; the acoustic image B,G,R,A; the cover image's rows are padded to 4 bytes (no stride is passed).
// Audio: spectrum = |DFT| / n of all n samples zero-padded to a power of two P, bins 0..P/2; spectrogram = |DFT| /
// 256 of 256-sample frames every 128 samples, data[row * width + column], row = frequency bin; autocorrelation
// over lags 0..n-1, divided by lag 0; real cepstrum (inverse DFT of log |DFT|), its first P/2 values; auralized
// audio: the samples of a time range scaled to peak 1. Mechanical: crest factor (peak / RMS) and kurtosis
// (m4 / m2^2) of the 0.5 s before the analysis position; a potential fault when the kurtosis is over 3, a Gaussian
// noise's. PD pattern: phase (degrees of mains_hz) and size of every peak over 3 RMS up to the given time. Leak:
// detected when leak_size_lpmin > 0 and the max SPL reaches threshold_db (the size reads 0 otherwise); cfm =
// l/min / 28.316847; standard l/s at T = l/min / 60 * 273.15 / (273.15 + T in C); densities M / 22.414 kg/m3
// (0 C, 1 atm), another gas's flow through the same leak scaled by sqrt(density ratio); kg per annum, and the
// costs per year: 8760 hours, or hours/24 * days/7 * weeks/52 * 8760 when scaled by utilization.
//
// THE HANDHELD CAMERA is the folder named by the environment variable OBRONEX_CAMERA_DIR. Its scene.nlz is
// what the camera sees; every other *.nlz file there is a snapshot in the camera's memory. TakeSnapshot stores
// the scene, stamped with the current time, as the next free snapshot-NNNN.nlz; DownloadSnapshots loads the
// memory's snapshots, in name order, into the session; GetDownloadedSnapshot(i) hands out a copy of the i-th.

#include <algorithm>
#include <cctype>
#include <cerrno>
#include <cmath>
#include <complex>
#include <cstdint>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <ctime>
#include <filesystem>
#include <fstream>
#include <iterator>
#include <map>
#include <sstream>
#include <stdexcept>
#include <string>
#include <vector>

namespace {

namespace fs = std::filesystem;
using Error = std::runtime_error;
using Text = char16_t*;
using Ptr = void*;
using Complex = std::complex<double>;
using Pairs = std::vector<std::pair<std::string, std::string>>;

constexpr uint32_t LOCATION_DIMENSION = 110;  // Snapshot.ACOUSTIC_BITMAP_DIMENSION
constexpr size_t FRAME = 256, HOP = 128;      // spectrogram frames
constexpr double ANALYSIS_US = 500000;        // mechanical analysis window (the wrapper's 500 ms floor)
const double PI = std::acos(-1.0);

const char* const TYPES[] = {"level", "leak", "pd", "leak_size", "mechanical"};
const char* const CAMERAS[] = {"SI124", "SI2", "SI1"};
const char* const GASES[] = {"AIR", "SULPHUR_HEXAFLUORIDE_DEPRECATED_DO_NOT_DISPLAY", "HYDROGEN", "CARBON_DIOXIDE",
                             "METHANE", "HYDROCARBONS", "HELIUM", "ARGON", "AMMONIA", "NITROGEN", "STEAM", "OTHER"};
// Molar masses in g/mol, by gas type (hydrocarbons as propane, other gases as air).
const double MOLAR_MASS[] = {28.96, 146.06, 2.016, 44.01, 16.04, 44.10, 4.003, 39.95, 17.03, 28.01, 18.02, 28.96};
const char* const SCALARS[] = {
    "type", "created_unixtime", "created_offset_min", "label", "currency", "camera_mode", "serial_number",
    "device_label", "software_version", "comments", "camera_type", "threshold_db", "calibration_db", "distance_m",
    "dynamic_range", "zoom", "latitude", "longitude", "gps_dilution", "heatmap_multimode", "heatmap_colormode",
    "leak_size_lpmin", "gas_type", "allowed_gas_types", "cost_mode", "energy_cost", "volume_cost", "mass_cost",
    "specific_power", "utilization_hours", "utilization_days", "utilization_weeks", "voltage_kv", "location",
    "mains_hz", "pd_severity_min", "pd_severity_max", "pd_description", "pd_recommendation", "analysis_us"};

// ---- text

std::string utf8(const char16_t* s) {
  std::string out;
  for (; s && *s; ++s) {
    uint32_t c = *s;
    if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
      c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
    if (c < 0x80) out += char(c);
    else if (c < 0x800) out += {char(0xC0 | c >> 6), char(0x80 | (c & 63))};
    else if (c < 0x10000) out += {char(0xE0 | c >> 12), char(0x80 | (c >> 6 & 63)), char(0x80 | (c & 63))};
    else
      out += {char(0xF0 | c >> 18), char(0x80 | (c >> 12 & 63)), char(0x80 | (c >> 6 & 63)), char(0x80 | (c & 63))};
  }
  return out;
}

std::u16string utf16(const std::string& s) {
  std::u16string out;
  for (size_t i = 0; i < s.size();) {
    uint32_t c = uint8_t(s[i++]);
    int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
    if (more) c &= 0x3F >> more;
    for (; more && i < s.size(); --more) c = c << 6 | (uint8_t(s[i++]) & 63);
    if (c >= 0x10000) out += {char16_t(0xD800 + ((c - 0x10000) >> 10)), char16_t(0xDC00 + (c & 0x3FF))};
    else out += char16_t(c);
  }
  return out;
}

Text bstr(const std::string& s) {
  std::u16string u = utf16(s);
  uint32_t bytes = uint32_t(u.size() * 2);
  char* p = static_cast<char*>(std::malloc(8 + bytes + 2));
  std::memcpy(p + 4, &bytes, 4);
  std::memcpy(p + 8, u.c_str(), bytes + 2);
  return reinterpret_cast<Text>(p + 8);
}

std::string escape(const std::string& s) {
  std::string out;
  for (char c : s) out += c == '\\' ? "\\\\" : c == '\n' ? "\\n" : c == '\t' ? "\\t" : std::string(1, c);
  return out;
}

std::string unescape(const std::string& s) {
  std::string out;
  for (size_t i = 0; i < s.size(); ++i) {
    if (s[i] != '\\' || i + 1 == s.size()) { out += s[i]; continue; }
    char c = s[++i];
    out += c == 'n' ? '\n' : c == 't' ? '\t' : c;
  }
  return out;
}

std::string hex(const std::string& bytes) {
  std::string out;
  for (unsigned char b : bytes) out += {"0123456789abcdef"[b >> 4], "0123456789abcdef"[b & 15]};
  return out;
}

unsigned long from_hex(const std::string& s, size_t digits) {
  if (s.size() != digits || !std::all_of(s.begin(), s.end(), [](char c) { return std::isxdigit(uint8_t(c)); }))
    throw Error("corrupt snapshot: '" + s + "' is not " + std::to_string(digits) + " hex digits");
  return std::stoul(s, nullptr, 16);
}

std::string unhex(const std::string& s) {
  if (s.size() % 2) throw Error("corrupt snapshot: odd number of hex digits in a blob");
  std::string out;
  for (size_t i = 0; i < s.size(); i += 2) out += char(from_hex(s.substr(i, 2), 2));
  return out;
}

double number(const std::string& s) {
  char* end = nullptr;
  double v = std::strtod(s.c_str(), &end);
  if (s.empty() || *end) throw Error("corrupt snapshot: '" + s + "' is not a number");
  return v;
}

// The shortest text that reads back as the same float.
std::string format(float v) {
  char b[32];
  for (int digits = 6; digits <= 9; ++digits) {
    std::snprintf(b, sizeof b, "%.*g", digits, v);
    if (std::strtof(b, nullptr) == v) break;
  }
  return b;
}

template <size_t N> int index_of(const char* const (&names)[N], const std::string& name, const char* what) {
  for (size_t i = 0; i < N; ++i)
    if (name == names[i]) return int(i);
  throw Error(std::string("unknown ") + what + " '" + name + "'");
}

// ---- the SDK, snapshots and their file

struct Sdk {
  std::string error;
};

struct Snapshot {
  std::map<std::string, std::string> meta;
  Pairs inputs, blobs, locations, classes;  // blobs hold their bytes
  uint32_t n = 0, w = 0, h = 0;
  uint64_t rate_us = 0;
  int fps = 0;
  float audio_rate = 0;
  std::vector<float> spl, audio;  // spl: the matrices one after another, row major
  std::vector<uint8_t> video;     // the frames one after another, R, G, B
  // computed from the audio
  std::vector<float> spectrum, spectrogram, autocorr, cepstrum, pattern_x, pattern_y;
  size_t padded = 0, columns = 0;

  std::string str(const std::string& key) const {
    auto i = meta.find(key);
    return i == meta.end() ? "" : i->second;
  }
  double num(const std::string& key) const { return std::atof(str(key).c_str()); }
  void set(const std::string& key, float v) { meta[key] = format(v); }
  template <size_t N> int pick(const char* const (&names)[N], const char* key) const {
    return meta.count(key) ? index_of(names, str(key), key) : 0;
  }
  size_t matrices() const { return spl.size() / (size_t(n) * n); }
  size_t frames() const { return video.size() / (size_t(w) * h * 3); }
  const float* matrix(uint64_t t) const { return &spl[std::min<uint64_t>(t / rate_us, matrices() - 1) * n * n]; }
  const uint8_t* frame(uint64_t t) const {
    return &video[std::min<uint64_t>(t * fps / 1000000, frames() - 1) * w * h * 3];
  }
};

struct Session {
  fs::path dir;
  std::vector<Snapshot> downloaded;
};

template <class R, class F> R guard(void* sdk, R fallback, F body) {
  std::string& error = static_cast<Sdk*>(sdk)->error;
  error.clear();
  try {
    return body();
  } catch (const std::exception& e) {
    error = e.what();
    return fallback;
  }
}

Snapshot& snap(void* p) {
  if (!p) throw Error("no snapshot");
  return *static_cast<Snapshot*>(p);
}

Session& session(void* p) {
  if (!p) throw Error("no remote control session: no camera connected (OBRONEX_CAMERA_DIR)");
  return *static_cast<Session*>(p);
}

const std::pair<std::string, std::string>& at(const Pairs& list, uint64_t i, const char* what) {
  if (i >= list.size()) throw Error(std::string("no ") + what + " number " + std::to_string(i));
  return list[i];
}

Pairs::iterator find(Pairs& list, const std::string& key) {
  return std::find_if(list.begin(), list.end(), [&](auto& e) { return e.first == key; });
}

Pairs::iterator entry(Pairs& list, const std::string& key, const char* what) {
  auto i = find(list, key);
  if (i == list.end()) throw Error(std::string("no ") + what + " '" + key + "'");
  return i;
}

Pairs::iterator blob(Snapshot& s, const char16_t* key) { return entry(s.blobs, utf8(key), "vendor blob"); }

// Sets the value of `key`, appending it when it is new.
void put(Pairs& list, const std::string& key, const std::string& value) {
  auto i = find(list, key);
  if (i == list.end()) list.emplace_back(key, value);
  else i->second = value;
}

void fft(std::vector<Complex>& a, bool inverse) {
  size_t n = a.size();
  for (size_t i = 1, j = 0; i < n; ++i) {
    size_t bit = n >> 1;
    for (; j & bit; bit >>= 1) j ^= bit;
    j ^= bit;
    if (i < j) std::swap(a[i], a[j]);
  }
  for (size_t len = 2; len <= n; len <<= 1) {
    Complex step = std::polar(1.0, (inverse ? 2 : -2) * PI / double(len));
    for (size_t i = 0; i < n; i += len) {
      Complex w = 1;
      for (size_t k = 0; k < len / 2; ++k, w *= step) {
        Complex u = a[i + k], v = a[i + k + len / 2] * w;
        a[i + k] = u + v;
        a[i + k + len / 2] = u - v;
      }
    }
  }
  if (inverse)
    for (auto& x : a) x /= double(n);
}

size_t pow2(size_t n) {
  size_t p = 1;
  while (p < n) p <<= 1;
  return p;
}

std::vector<Complex> transform(const float* x, size_t count, size_t size) {
  std::vector<Complex> a(size);
  std::copy(x, x + count, a.begin());
  fft(a, false);
  return a;
}

void analyse(Snapshot& s) {
  const size_t n = s.audio.size();
  if (!n) return;
  s.padded = pow2(n);
  std::vector<Complex> x = transform(s.audio.data(), n, s.padded), log_magnitude(s.padded);
  for (size_t i = 0; i < s.padded; ++i) log_magnitude[i] = std::log(std::abs(x[i]) + 1e-12);
  for (size_t i = 0; i <= s.padded / 2; ++i) s.spectrum.push_back(float(std::abs(x[i]) / double(n)));
  fft(log_magnitude, true);
  for (size_t i = 0; i < s.padded / 2; ++i) s.cepstrum.push_back(float(log_magnitude[i].real()));
  std::vector<Complex> r = transform(s.audio.data(), n, pow2(2 * n));
  for (auto& c : r) c = std::norm(c);
  fft(r, true);
  for (size_t k = 0; k < n; ++k) s.autocorr.push_back(r[0].real() > 0 ? float(r[k].real() / r[0].real()) : 0.f);
  s.columns = n >= FRAME ? (n - FRAME) / HOP + 1 : 0;
  s.spectrogram.assign((FRAME / 2 + 1) * s.columns, 0.f);
  for (size_t c = 0; c < s.columns; ++c) {
    std::vector<Complex> f = transform(&s.audio[c * HOP], FRAME, FRAME);
    for (size_t row = 0; row <= FRAME / 2; ++row) s.spectrogram[row * s.columns + c] = float(std::abs(f[row]) / FRAME);
  }
}

std::string token(std::istream& in, const std::string& block) {
  std::string t;
  if (!(in >> t)) throw Error("corrupt snapshot: the " + block + " block ends early");
  return t;
}

Snapshot parse(const std::string& text) {
  std::istringstream in(text);
  std::string line;
  std::getline(in, line);
  if (line != "nlz: 1" && line != "nlz: 1\r") throw Error("corrupt snapshot: an .nlz snapshot starts with 'nlz: 1'");
  Snapshot s;
  while (std::getline(in, line)) {
    if (!line.empty() && line.back() == '\r') line.pop_back();
    if (line.find_first_not_of(" \t") == std::string::npos || line[0] == '#') continue;
    size_t colon = line.find(':');
    if (colon == std::string::npos) throw Error("corrupt snapshot: no 'key:' in line '" + line + "'");
    std::string key = line.substr(0, colon), value = line.substr(colon + 1);
    if (!value.empty() && value[0] == ' ') value.erase(0, 1);
    std::istringstream head(value);
    size_t count = 0;
    if (key == "matrices") {
      if (!(head >> s.n >> count >> s.rate_us) || !s.n || s.n > LOCATION_DIMENSION || !count || !s.rate_us)
        throw Error("corrupt snapshot: matrices needs N (1..110), COUNT and RATE_US over 0");
      for (size_t i = 0; i < count * s.n * s.n; ++i) s.spl.push_back(float(number(token(in, key))));
    } else if (key == "video") {
      if (!(head >> s.w >> s.h >> s.fps >> count) || !s.w || !s.h || s.fps <= 0 || !count)
        throw Error("corrupt snapshot: video needs W, H, FPS and COUNT over 0");
      for (size_t i = 0; i < count * s.w * s.h; ++i) {
        unsigned long c = from_hex(token(in, key), 6);
        s.video.insert(s.video.end(), {uint8_t(c >> 16), uint8_t(c >> 8), uint8_t(c)});
      }
    } else if (key == "audio") {
      if (!(head >> s.audio_rate >> count) || s.audio_rate <= 0)
        throw Error("corrupt snapshot: audio needs RATE over 0 and COUNT");
      for (size_t i = 0; i < count; ++i) s.audio.push_back(float(number(token(in, key))));
    } else if (key == "input" || key == "blob" || key == "pd_location" || key == "pd_class") {
      size_t tab = value.find('\t');
      if (tab == std::string::npos) throw Error("corrupt snapshot: " + key + " needs two fields split by a tab");
      std::string first = unescape(value.substr(0, tab)), second = unescape(value.substr(tab + 1));
      Pairs& list = key == "input"         ? s.inputs
                    : key == "blob"        ? s.blobs
                    : key == "pd_location" ? s.locations
                                           : s.classes;
      list.emplace_back(first, key == "blob" ? unhex(second) : second);
    } else if (std::find(std::begin(SCALARS), std::end(SCALARS), key) != std::end(SCALARS)) {
      s.meta[key] = unescape(value);
    } else {
      throw Error("corrupt snapshot: unknown key '" + key + "'");
    }
  }
  if (!s.meta.count("type") || !s.n || !s.w || s.audio_rate <= 0)
    throw Error("corrupt snapshot: type, matrices, video and audio are required");
  s.pick(TYPES, "type");
  s.pick(CAMERAS, "camera_type");
  s.pick(GASES, "gas_type");
  analyse(s);
  return s;
}

std::string serialize(const Snapshot& s) {
  std::ostringstream o;
  o << "nlz: 1\n";
  for (auto& [key, value] : s.meta) o << key << ": " << escape(value) << '\n';
  auto pairs = [&](const char* key, const Pairs& list, bool bytes) {
    for (auto& [a, b] : list) o << key << ": " << escape(a) << '\t' << (bytes ? hex(b) : escape(b)) << '\n';
  };
  pairs("input", s.inputs, false);
  pairs("blob", s.blobs, true);
  pairs("pd_location", s.locations, false);
  pairs("pd_class", s.classes, false);
  o << "matrices: " << s.n << ' ' << s.matrices() << ' ' << s.rate_us << '\n';
  for (size_t i = 0; i < s.spl.size(); ++i) o << format(s.spl[i]) << ((i + 1) % s.n ? ' ' : '\n');
  o << "video: " << s.w << ' ' << s.h << ' ' << s.fps << ' ' << s.frames() << '\n';
  for (size_t i = 0; i < s.video.size(); i += 3) {
    char b[8];
    std::snprintf(b, sizeof b, "%02x%02x%02x", s.video[i], s.video[i + 1], s.video[i + 2]);
    o << b << ((i / 3 + 1) % s.w ? ' ' : '\n');
  }
  o << "audio: " << format(s.audio_rate) << ' ' << s.audio.size() << '\n';
  for (size_t i = 0; i < s.audio.size(); ++i)
    o << format(s.audio[i]) << ((i + 1) % 10 && i + 1 < s.audio.size() ? ' ' : '\n');
  return o.str();
}

std::string read_file(const fs::path& path) {
  std::ifstream f(path, std::ios::binary);
  if (!f) throw Error("cannot open snapshot file '" + path.string() + "': " + std::strerror(errno));
  return {std::istreambuf_iterator<char>(f), std::istreambuf_iterator<char>()};
}

// ---- sound pressure and images

double max_spl(const Snapshot& s, uint64_t t) {
  const float* m = s.matrix(t);
  return *std::max_element(m, m + s.n * s.n);
}

int64_t max_location(const Snapshot& s, uint64_t t) {
  const float* m = s.matrix(t);
  int64_t i = std::max_element(m, m + s.n * s.n) - m;
  return i / s.n * LOCATION_DIMENSION + i % s.n;
}

double range_db(const Snapshot& s, uint64_t t, double dynamic_range) {
  const float* m = s.matrix(t);
  auto [low, high] = std::minmax_element(m, m + s.n * s.n);
  return dynamic_range * (*high - *low);
}

double zoom(const Snapshot& s) { return std::max(1.0, s.num("zoom")); }

uint64_t video_us(const Snapshot& s) { return s.frames() * 1000000 / s.fps; }

uint64_t duration_us(const Snapshot& s) {
  return std::max({uint64_t(s.audio.size() * 1e6 / s.audio_rate), s.matrices() * s.rate_us, video_us(s)});
}

// The frame pixel shown at output pixel x of an `out` wide picture of a `size` wide frame, zoomed z times.
uint32_t source(uint32_t x, uint32_t out, uint32_t size, double z) {
  double v = size / 2.0 + ((x + 0.5) * size / out - size / 2.0) / z;
  return uint32_t(std::clamp(v, 0.0, size - 1.0));
}

enum Layer { VIDEO, ACOUSTIC, BLENDED };

bool place(const Snapshot& s, uint64_t t, void* buffer, size_t stride, uint32_t out_w, uint32_t out_h, double z,
           int bytes, Layer layer) {
  if (!buffer) throw Error("no buffer to place the image in");
  const float* m = s.matrix(t);
  const uint8_t* f = s.frame(t);
  double top = max_spl(s, t), lower = std::max(s.num("threshold_db"), top - range_db(s, t, s.num("dynamic_range")));
  bool one_hue = s.num("heatmap_colormode") == 1;
  for (uint32_t y = 0; y < out_h; ++y)
    for (uint32_t x = 0; x < out_w; ++x) {
      uint32_t sx = source(x, out_w, s.w, z), sy = source(y, out_h, s.h, z);
      const uint8_t* v = f + (size_t(sy) * s.w + sx) * 3;
      double level = m[size_t(sy) * s.n / s.h * s.n + size_t(sx) * s.n / s.w], alpha = 0;
      double rgb[3] = {double(v[0]), double(v[1]), double(v[2])};
      if (layer != VIDEO && level >= lower) {
        double u = top > lower ? (level - lower) / (top - lower) : 1;
        alpha = 0.5 + 0.5 * u;
        for (int i = 0; i < 3; ++i) {
          double c = one_hue ? (i ? 0 : 255) : 255 * std::clamp(1.5 - std::fabs(4 * u - 3 + i), 0.0, 1.0);
          rgb[i] = layer == ACOUSTIC ? c : rgb[i] * (1 - alpha) + c * alpha;
        }
      } else if (layer == ACOUSTIC) {
        rgb[0] = rgb[1] = rgb[2] = 0;
      }
      uint8_t* px = static_cast<uint8_t*>(buffer) + y * stride + size_t(x) * bytes;
      for (int i = 0; i < 3; ++i) px[i] = uint8_t(std::lround(rgb[2 - i]));
      if (bytes == 4) px[3] = layer == ACOUSTIC ? uint8_t(std::lround(255 * alpha)) : 255;
    }
  return true;
}

// ---- sound and analyses

std::pair<size_t, size_t> span(const Snapshot& s, double start_us, double end_us) {
  auto at = [&](double us) { return size_t(std::clamp(us * s.audio_rate / 1e6, 0.0, double(s.audio.size()))); };
  return {at(start_us), at(end_us)};
}

std::vector<double> analysis_window(const Snapshot& s) {
  if (!s.meta.count("analysis_us")) throw Error("no analysis position: call SetAnalysisPosition first");
  double t = s.num("analysis_us");
  auto [a, b] = span(s, t - ANALYSIS_US, t);
  std::vector<double> x(s.audio.begin() + a, s.audio.begin() + b);
  if (std::all_of(x.begin(), x.end(), [](double v) { return v == 0; }))
    throw Error("the audio before the analysis position is silent");
  return x;
}

double moment(const std::vector<double>& x, int order, double mean) {
  double sum = 0;
  for (double v : x) sum += std::pow(v - mean, order);
  return sum / double(x.size());
}

double crest_factor(const Snapshot& s) {
  std::vector<double> x = analysis_window(s);
  double peak = 0;
  for (double v : x) peak = std::max(peak, std::fabs(v));
  return peak / std::sqrt(moment(x, 2, 0));
}

double kurtosis(const Snapshot& s) {
  std::vector<double> x = analysis_window(s);
  double mean = moment(x, 1, 0), m2 = moment(x, 2, mean);
  return moment(x, 4, mean) / (m2 * m2);
}

int severity(const Snapshot& s) {
  try {
    return kurtosis(s) > 3 ? 1 : 0;
  } catch (const Error&) {
    return -1;
  }
}

void pd_pattern(Snapshot& s, uint64_t t) {
  double hz = s.num("mains_hz");
  if (hz <= 0) throw Error("the snapshot has no mains_hz to phase the PD pattern");
  size_t end = span(s, 0, double(t)).second;
  double rms = 0;
  for (size_t i = 0; i < end; ++i) rms += double(s.audio[i]) * s.audio[i];
  rms = std::sqrt(rms / double(std::max<size_t>(end, 1)));
  s.pattern_x.clear();
  s.pattern_y.clear();
  for (size_t i = 1; i + 1 < end; ++i) {
    double a = std::fabs(s.audio[i]);
    if (a > 3 * rms && a >= std::fabs(s.audio[i - 1]) && a > std::fabs(s.audio[i + 1])) {
      double cycles = double(i) / s.audio_rate * hz;
      s.pattern_x.push_back(float(360 * (cycles - std::floor(cycles))));
      s.pattern_y.push_back(float(a));
    }
  }
}

// ---- leaks

double density(int gas) { return MOLAR_MASS[gas] / 22.414; }

int gas_type(const Snapshot& s) { return s.pick(GASES, "gas_type"); }

int gas_arg(int gas) {
  if (gas < 0 || gas >= int(std::size(GASES))) throw Error("unknown gas type " + std::to_string(gas));
  return gas;
}

bool leak_detected(const Snapshot& s, uint64_t t) {
  return s.num("leak_size_lpmin") > 0 && max_spl(s, t) >= s.num("threshold_db");
}

double leak_lpmin(const Snapshot& s, uint64_t t) { return leak_detected(s, t) ? s.num("leak_size_lpmin") : 0; }

double hours(const Snapshot& s, int by_utilization) {
  if (!by_utilization) return 8760;
  return s.num("utilization_hours") / 24 * s.num("utilization_days") / 7 * s.num("utilization_weeks") / 52 * 8760;
}

// Cubic metres per year of `gas` through the snapshot's leak.
double m3_per_year(const Snapshot& s, uint64_t t, int gas, int by_utilization) {
  double flow = leak_lpmin(s, t) * std::sqrt(density(gas_type(s)) / density(gas_arg(gas)));
  return flow / 1000 * 60 * hours(s, by_utilization);
}

double kg_per_year(const Snapshot& s, uint64_t t, int gas, int by_utilization) {
  return m3_per_year(s, t, gas, by_utilization) * density(gas);
}

double standard_lps(const Snapshot& s, uint64_t t, double celsius) {
  return leak_lpmin(s, t) / 60 * 273.15 / (273.15 + celsius);
}

}  // namespace

// ---- the exported functions

#define EXPORT extern "C" __attribute__((visibility("default")))
// A call on (sdk, snapshot[, t]) that gives expr, with s the snapshot; on failure fallback and the error.
#define GET(type, name, fallback, expr)                                                \
  EXPORT type name(void* k, void* p) {                                                  \
    return guard(k, type(fallback), [&] { Snapshot& s = snap(p); return type(expr); }); \
  }
#define GET_AT(type, name, fallback, expr)                                              \
  EXPORT type name(void* k, void* p, uint64_t t) {                                      \
    return guard(k, type(fallback), [&] { Snapshot& s = snap(p); return type(expr); }); \
  }
#define TEXT(name, key) GET(Text, name, nullptr, bstr(s.str(key)))
#define NUMBER(name, key) GET(float, name, 0, s.num(key))
#define SET(name, arg, statement) \
  EXPORT void name(void* k, void* p, arg v) { guard(k, 0, [&] { Snapshot& s = snap(p); statement; return 0; }); }
#define SET_NUMBER(name, key) SET(name, float, s.set(key, v))
#define SET_INT(name, key) SET(name, int, s.meta[key] = std::to_string(v))
#define SET_TEXT(name, key) SET(name, const char16_t*, s.meta[key] = utf8(v))

EXPORT Ptr obronex_create() { return new Sdk; }
EXPORT void obronex_destroy(void* k) { delete static_cast<Sdk*>(k); }
EXPORT Text obronex_get_last_error(void* k) { return bstr(static_cast<Sdk*>(k)->error); }

EXPORT int obronex_load_snapshot(void* k, const char16_t* file, Ptr* out) {
  *out = guard(k, Ptr(nullptr), [&] { return Ptr(new Snapshot(parse(read_file(utf8(file))))); });
  return *out != nullptr;
}

EXPORT int obronex_load_snapshot_memory(void* k, const void* buf, size_t length, Ptr* out) {
  *out = guard(k, Ptr(nullptr), [&] {
    return Ptr(new Snapshot(parse(std::string(static_cast<const char*>(buf), length))));
  });
  return *out != nullptr;
}

// Never touches the SDK: the wrapper's finalizers may destroy the SDK first.
EXPORT void nl_snapshot_destroy(void*, void* p) { delete static_cast<Snapshot*>(p); }

GET(uint64_t, nl_snapshot_nlz_size_upper_bound, 0, serialize(s).size())

EXPORT uint64_t nl_snapshot_save_to_memory(void* k, void* p, void* buf, size_t max_size) {
  return guard(k, uint64_t(0), [&] {
    std::string text = serialize(snap(p));
    if (text.size() > max_size) throw Error("the buffer is too small for the snapshot");
    std::memcpy(buf, text.data(), text.size());
    return uint64_t(text.size());
  });
}

// metadata
GET(int, nl_snapshot_snapshot_type, -1, s.pick(TYPES, "type"))
GET(int, nl_snapshot_camera_type, -1, s.pick(CAMERAS, "camera_type"))
TEXT(nl_snapshot_camera_mode, "camera_mode")
TEXT(nl_snapshot_label, "label")
TEXT(nl_snapshot_currency, "currency")
TEXT(nl_snapshot_serial_number, "serial_number")
TEXT(nl_snapshot_device_label, "device_label")
TEXT(nl_snapshot_camera_software_version, "software_version")
TEXT(nl_snapshot_get_comments, "comments")
SET_TEXT(nl_snapshot_set_comments, "comments")
GET(int64_t, nl_snapshot_created_unixtime, 0, s.num("created_unixtime"))
GET(int, nl_snapshot_created_offset_min, 0, s.num("created_offset_min"))
NUMBER(nl_snapshot_threshold_db, "threshold_db")
NUMBER(nl_snapshot_calibration_db, "calibration_db")
NUMBER(nl_snapshot_distance_m, "distance_m")
SET_NUMBER(nl_snapshot_set_distance_m, "distance_m")
GET(float, nl_snapshot_distance_ft, 0, s.num("distance_m") / 0.3048)
SET(nl_snapshot_set_distance_ft, float, s.set("distance_m", v * 0.3048))
NUMBER(nl_snapshot_get_dynamic_range, "dynamic_range")
SET_NUMBER(nl_snapshot_set_dynamic_range, "dynamic_range")
GET(uint64_t, nl_snapshot_duration_us, 0, duration_us(s))
GET(uint64_t, nl_snapshot_video_duration_us, 0, video_us(s))
GET(int, nl_snapshot_video_fps, 0, s.fps)
GET(int, nl_snapshot_has_location, 0, s.meta.count("latitude") && s.meta.count("longitude"))
NUMBER(nl_snapshot_latitude, "latitude")
SET_NUMBER(nl_snapshot_set_latitude, "latitude")
NUMBER(nl_snapshot_longitude, "longitude")
SET_NUMBER(nl_snapshot_set_longitude, "longitude")
NUMBER(nl_snapshot_gps_dilution_of_precision, "gps_dilution")
SET_NUMBER(nl_snapshot_set_gps_dilution_of_precision, "gps_dilution")
GET(int, nl_snapshot_is_heatmap_multimode, 0, s.num("heatmap_multimode") != 0)
SET(nl_snapshot_set_heatmap_multimode, int, s.meta["heatmap_multimode"] = v ? "1" : "0")
SET(nl_snapshot_set_heatmap_colormode, int,
    if (v < 0 || v > 2) throw Error("unknown heatmap colour mode " + std::to_string(v));
    s.meta["heatmap_colormode"] = std::to_string(v))

// user input data and vendor blobs
GET(uint64_t, nl_snapshot_num_user_inputs, 0, s.inputs.size())

EXPORT Text nl_snapshot_user_input_name(void* k, void* p, uint64_t i) {
  return guard(k, Text(nullptr), [&] { return bstr(at(snap(p).inputs, i, "user input").first); });
}

EXPORT Text nl_snapshot_user_input_value(void* k, void* p, uint64_t i) {
  return guard(k, Text(nullptr), [&] { return bstr(at(snap(p).inputs, i, "user input").second); });
}

EXPORT void nl_snapshot_update_user_input(void* k, void* p, const char16_t* name, const char16_t* value) {
  guard(k, 0, [&] { put(snap(p).inputs, utf8(name), utf8(value)); return 0; });
}

SET(nl_snapshot_delete_user_input, const char16_t*, s.inputs.erase(entry(s.inputs, utf8(v), "user input")))

GET(uint64_t, nl_snapshot_num_vendor_blobs, 0, s.blobs.size())

EXPORT Text nl_snapshot_vendor_blob_key(void* k, void* p, uint64_t i) {
  return guard(k, Text(nullptr), [&] { return bstr(at(snap(p).blobs, i, "vendor blob").first); });
}

EXPORT int nl_snapshot_vendor_blob_size(void* k, void* p, const char16_t* key, size_t* size_out) {
  *size_out = 0;
  return guard(k, 0, [&] { *size_out = blob(snap(p), key)->second.size(); return 1; });
}

EXPORT int nl_snapshot_vendor_blob_read(void* k, void* p, const char16_t* key, void* buffer) {
  return guard(k, 0, [&] {
    const std::string& bytes = blob(snap(p), key)->second;
    std::memcpy(buffer, bytes.data(), bytes.size());
    return 1;
  });
}

EXPORT int nl_snapshot_vendor_blob_write(void* k, void* p, const char16_t* key, size_t size, const void* buffer) {
  return guard(k, 0, [&] {
    put(snap(p).blobs, utf8(key), std::string(static_cast<const char*>(buffer), size));
    return 1;
  });
}

EXPORT int nl_snapshot_delete_vendor_blob(void* k, void* p, const char16_t* key) {
  return guard(k, 0, [&] { Snapshot& s = snap(p); s.blobs.erase(blob(s, key)); return 1; });
}

// images
EXPORT void nl_snapshot_video_frame_data_dimensions(void* k, void* p, uint32_t* w, uint32_t* h) {
  *w = *h = 0;
  guard(k, 0, [&] { Snapshot& s = snap(p); *w = s.w; *h = s.h; return 0; });
}

EXPORT void nl_snapshot_acoustic_image_frame_data_dimensions(void* k, void* p, uint32_t* w, uint32_t* h) {
  nl_snapshot_video_frame_data_dimensions(k, p, w, h);
}

EXPORT void nl_snapshot_blended_image_frame_data_dimensions(void* k, void* p, uint32_t* w, uint32_t* h) {
  nl_snapshot_video_frame_data_dimensions(k, p, w, h);
}

GET(float, nl_snapshot_get_video_frame_scale_factor, 0, zoom(s))
GET(float, nl_snapshot_get_acoustic_frame_scale_factor, 0, zoom(s) * s.w / s.n)

#define PLACE(name, zoomed, bytes, layer)                                                       \
  EXPORT int name(void* k, void* p, uint64_t t, void* buffer, size_t row_size) {                \
    return guard(k, 0, [&] {                                                                    \
      Snapshot& s = snap(p);                                                                    \
      return int(place(s, t, buffer, row_size, s.w, s.h, zoomed ? zoom(s) : 1, bytes, layer));  \
    });                                                                                         \
  }
PLACE(nl_snapshot_place_video_frame_data_rgb8, true, 3, VIDEO)
PLACE(nl_snapshot_place_video_frame_data_without_zoom_rgb8, false, 3, VIDEO)
PLACE(nl_snapshot_place_video_frame_data_without_zoom_rgbx8, false, 4, VIDEO)
PLACE(nl_snapshot_place_acoustic_image_frame_data, true, 4, ACOUSTIC)
PLACE(nl_snapshot_place_acoustic_image_frame_data_without_zoom, false, 4, ACOUSTIC)
PLACE(nl_snapshot_place_blended_image_frame_data_rgb8, true, 3, BLENDED)

EXPORT int nl_snapshot_place_cover_image_frame_data(void* k, void* p, void* buffer, size_t width, size_t height) {
  return guard(k, 0, [&] {
    Snapshot& s = snap(p);
    return int(place(s, 0, buffer, (width * 3 + 3) & ~size_t(3), uint32_t(width), uint32_t(height), zoom(s), 3, VIDEO));
  });
}

// sound pressure
GET(uint64_t, nl_snapshot_matrix_rate_us, 0, s.rate_us)
GET(uint64_t, nl_snapshot_max_spl_rate_us, 0, s.rate_us)

EXPORT void nl_snapshot_matrix_data_dimensions(void* k, void* p, uint32_t* w, uint32_t* h) {
  *w = *h = 0;
  guard(k, 0, [&] { *w = *h = snap(p).n; return 0; });
}

EXPORT int nl_snapshot_place_matrix_data(void* k, void* p, uint64_t t, float* buffer) {
  return guard(k, 0, [&] {
    Snapshot& s = snap(p);
    std::copy(s.matrix(t), s.matrix(t) + s.n * s.n, buffer);
    return 1;
  });
}

GET_AT(float, nl_snapshot_max_spl_value, 0, max_spl(s, t))
GET_AT(int64_t, nl_snapshot_max_spl_location_index, -1, max_location(s, t))

EXPORT float nl_snapshot_dynamic_range_to_db(void* k, void* p, uint64_t t, float dynamic_range) {
  return guard(k, 0.f, [&] { return float(range_db(snap(p), t, dynamic_range)); });
}

// sound
GET(float, nl_snapshot_audio_sampling_rate, 0, s.audio_rate)
GET(uint64_t, nl_snapshot_audio_data_size, 0, s.audio.size())
GET(Ptr, nl_snapshot_audio_data, nullptr, s.audio.data())
GET(int, nl_snapshot_auralized_audio_sample_rate, 0, s.audio_rate)

EXPORT uint64_t nl_snapshot_auralized_audio_size(void* k, void* p, uint64_t start, uint64_t end) {
  return guard(k, uint64_t(0), [&] {
    auto [a, b] = span(snap(p), double(start), double(end));
    return uint64_t(b > a ? b - a : 0);
  });
}

EXPORT int nl_snapshot_place_auralized_audio(void* k, void* p, uint64_t start, uint64_t end, float* buffer) {
  return guard(k, 0, [&] {
    Snapshot& s = snap(p);
    auto [a, b] = span(s, double(start), double(end));
    float peak = 0;
    for (size_t i = a; i < b; ++i) peak = std::max(peak, std::fabs(s.audio[i]));
    for (size_t i = a; i < b; ++i) buffer[i - a] = peak > 0 ? s.audio[i] / peak : 0;
    return 1;
  });
}

GET(uint64_t, nl_snapshot_spectrum_length, 0, s.spectrum.size())
GET(Ptr, nl_snapshot_spectrum_data, nullptr, s.spectrum.data())
GET(uint64_t, nl_snapshot_spectrogram_width, 0, s.columns)
GET(uint64_t, nl_snapshot_spectrogram_height, 0, s.columns ? FRAME / 2 + 1 : 0)
GET(uint64_t, nl_snapshot_spectrogram_size, 0, s.spectrogram.size())
GET(Ptr, nl_snapshot_spectrogram_data, nullptr, s.spectrogram.data())
GET(uint64_t, nl_snapshot_autocorr_length, 0, s.autocorr.size())
GET(Ptr, nl_snapshot_autocorr_data, nullptr, s.autocorr.data())
GET(uint64_t, nl_snapshot_cepstrum_length, 0, s.cepstrum.size())
GET(Ptr, nl_snapshot_cepstrum_data, nullptr, s.cepstrum.data())

// The axis of an analysis: index i in seconds or hertz.
#define AXIS(name, expr)                                                       \
  EXPORT float name(void* k, void* p, uint64_t i) {                             \
    return guard(k, 0.f, [&] { Snapshot& s = snap(p); return float(expr); }); \
  }
AXIS(nl_snapshot_spectrum_frequency_for_index, double(i) * s.audio_rate / double(s.padded))
AXIS(nl_snapshot_spectrogram_frequency_for_row, double(i) * s.audio_rate / FRAME)
AXIS(nl_snapshot_spectrogram_time_for_column, double(i * HOP) / s.audio_rate)
AXIS(nl_snapshot_autocorr_time_for_index_s, double(i) / s.audio_rate)
AXIS(nl_snapshot_cepstrum_time_for_index_s, double(i) / s.audio_rate)

// leak analysis
GET_AT(int, nl_snapshot_leak_detected, 0, leak_detected(s, t))
GET_AT(float, nl_snapshot_leak_size_lpmin, 0, leak_lpmin(s, t))
GET_AT(float, nl_snapshot_leak_size_cfm, 0, leak_lpmin(s, t) / 28.316847)
GET_AT(float, nl_snapshot_leak_size_kga, 0, kg_per_year(s, t, gas_type(s), 0))

EXPORT float nl_snapshot_leak_size_gs_c(void* k, void* p, float celsius, uint64_t t) {
  return guard(k, 0.f, [&] { return float(standard_lps(snap(p), t, celsius)); });
}

EXPORT float nl_snapshot_leak_size_gs_f(void* k, void* p, float fahrenheit, uint64_t t) {
  return guard(k, 0.f, [&] { return float(standard_lps(snap(p), t, (fahrenheit - 32) * 5 / 9.0)); });
}

EXPORT float nl_snapshot_leak_cost_energy(void* k, void* p, float energy_cost, float specific_power, uint64_t t,
                                          int scale) {
  return guard(k, 0.f, [&] {
    Snapshot& s = snap(p);
    return float(leak_lpmin(s, t) / 1000 * specific_power * hours(s, scale) * energy_cost);
  });
}

EXPORT float nl_snapshot_leak_cost_volume(void* k, void* p, float volume_cost, uint64_t t, int scale) {
  return guard(k, 0.f, [&] {
    Snapshot& s = snap(p);
    return float(m3_per_year(s, t, gas_type(s), scale) * volume_cost);
  });
}

EXPORT float nl_snapshot_gas_leak_cost_mass(void* k, void* p, int gas, float cost_per_kg, uint64_t t, int scale) {
  return guard(k, 0.f, [&] { return float(kg_per_year(snap(p), t, gas, scale) * cost_per_kg); });
}

EXPORT float nl_snapshot_gas_leak_cost_volume(void* k, void* p, int gas, float cost_per_m3, uint64_t t, int scale) {
  return guard(k, 0.f, [&] { return float(m3_per_year(snap(p), t, gas, scale) * cost_per_m3); });
}

GET(int, nl_snapshot_get_gas_type, -1, gas_type(s))
SET(nl_snapshot_set_gas_type, int, s.meta["gas_type"] = GASES[gas_arg(v)])
TEXT(nl_snapshot_get_allowed_gas_types, "allowed_gas_types")
TEXT(nl_snapshot_get_cost_mode, "cost_mode")
NUMBER(nl_snapshot_get_energy_cost, "energy_cost")
NUMBER(nl_snapshot_get_volume_cost, "volume_cost")
NUMBER(nl_snapshot_get_mass_cost, "mass_cost")
NUMBER(nl_snapshot_get_specific_power, "specific_power")
SET_NUMBER(nl_snapshot_set_specific_power, "specific_power")
GET(int, nl_snapshot_utilization_hours, 0, s.num("utilization_hours"))
GET(int, nl_snapshot_utilization_days, 0, s.num("utilization_days"))
GET(int, nl_snapshot_utilization_weeks, 0, s.num("utilization_weeks"))
SET_INT(nl_snapshot_set_utilization_hours, "utilization_hours")
SET_INT(nl_snapshot_set_utilization_days, "utilization_days")
SET_INT(nl_snapshot_set_utilization_weeks, "utilization_weeks")

// partial discharge analysis
NUMBER(nl_snapshot_get_voltage_kv, "voltage_kv")
SET_NUMBER(nl_snapshot_set_voltage_kv, "voltage_kv")
TEXT(nl_snapshot_get_location, "location")
SET_TEXT(nl_snapshot_set_location, "location")
TEXT(nl_snapshot_pd_get_description, "pd_description")
TEXT(nl_snapshot_pd_get_recommendation, "pd_recommendation")
GET(uint64_t, nl_snapshot_available_locations_count, 0, s.locations.size())
GET(uint64_t, nl_snapshot_pd_get_classification_count, 0, s.classes.size())

EXPORT int nl_snapshot_pd_analysis_update_audio(void* k, void* p, uint64_t t) {
  return guard(k, 0, [&] { pd_pattern(snap(p), t); return 1; });
}

GET(uint64_t, nl_snapshot_get_pattern_data_point_count, 0, s.pattern_x.size())
GET(Ptr, nl_snapshot_get_pattern_data_points_x, nullptr, s.pattern_x.data())
GET(Ptr, nl_snapshot_get_pattern_data_points_y, nullptr, s.pattern_y.data())

EXPORT Text nl_snapshot_available_location(void* k, void* p, uint64_t i) {
  return guard(k, Text(nullptr), [&] { return bstr(at(snap(p).locations, i, "PD location").first); });
}

EXPORT uint64_t nl_snapshot_available_location_num_children(void* k, void* p, uint64_t i) {
  return guard(k, uint64_t(0), [&] { return uint64_t(number(at(snap(p).locations, i, "PD location").second)); });
}

EXPORT Text nl_snapshot_pd_get_classification_name(void* k, void* p, uint64_t i) {
  return guard(k, Text(nullptr), [&] { return bstr(at(snap(p).classes, i, "PD classification").first); });
}

EXPORT float nl_snapshot_pd_get_classification_confidence(void* k, void* p, uint64_t i) {
  return guard(k, 0.f, [&] { return float(number(at(snap(p).classes, i, "PD classification").second)); });
}

#define SEVERITY(name, key)                                                 \
  EXPORT int name(void* k, void* p, float* out) {                           \
    *out = 0;                                                               \
    return guard(k, 0, [&] {                                                \
      Snapshot& s = snap(p);                                                \
      if (!s.meta.count(key)) throw Error("the snapshot has no " key);      \
      *out = float(s.num(key));                                             \
      return 1;                                                             \
    });                                                                     \
  }
SEVERITY(nl_snapshot_pd_get_severity_min_pr, "pd_severity_min")
SEVERITY(nl_snapshot_pd_get_severity_max_pr, "pd_severity_max")

// mechanical analysis
EXPORT int nl_snapshot_set_mechanical_analysis_position(void* k, void* p, uint64_t t) {
  return guard(k, 0, [&] {
    Snapshot& s = snap(p);
    if (s.audio.empty()) throw Error("the snapshot has no audio to analyse");
    s.meta["analysis_us"] = std::to_string(t);
    return 1;
  });
}

GET(float, nl_snapshot_crest_factor, 0, crest_factor(s))
GET(float, nl_snapshot_kurtosis, 0, kurtosis(s))
GET(int, nl_snapshot_has_severity_indication, 0, severity(s) >= 0)
GET(int, nl_snapshot_severity_indication, -1, severity(s))

// the remote control session with the handheld camera
EXPORT Ptr nl_remote_control_session_start(void* k) {
  return guard(k, Ptr(nullptr), [&] {
    const char* dir = std::getenv("OBRONEX_CAMERA_DIR");
    if (!dir || !*dir || !fs::is_directory(dir)) throw Error("no camera connected: OBRONEX_CAMERA_DIR names no folder");
    return Ptr(new Session{dir, {}});
  });
}

EXPORT void nl_remote_control_session_take_snapshot(void* k, void* r) {
  guard(k, 0, [&] {
    const fs::path& dir = session(r).dir;
    Snapshot s = parse(read_file(dir / "scene.nlz"));
    s.meta["created_unixtime"] = std::to_string(std::time(nullptr));
    char name[32];
    int i = 1;
    do std::snprintf(name, sizeof name, "snapshot-%04d.nlz", i++);
    while (fs::exists(dir / name));
    std::ofstream out(dir / name, std::ios::binary);
    out << serialize(s);
    out.close();
    if (!out) throw Error(std::string("the camera could not store ") + name);
    return 0;
  });
}

EXPORT int nl_remote_control_session_download_snapshots(void* k, void* r) {
  return guard(k, -1, [&] {
    Session& c = session(r);
    std::vector<fs::path> files;
    for (auto& e : fs::directory_iterator(c.dir))
      if (e.path().extension() == ".nlz" && e.path().filename() != "scene.nlz") files.push_back(e.path());
    std::sort(files.begin(), files.end());
    std::vector<Snapshot> got;
    for (auto& f : files) got.push_back(parse(read_file(f)));
    c.downloaded = std::move(got);
    return int(c.downloaded.size());
  });
}

EXPORT Ptr nl_remote_control_session_get_downloaded_snapshot(void* k, void* r, int i) {
  return guard(k, Ptr(nullptr), [&] {
    Session& c = session(r);
    if (i < 0 || size_t(i) >= c.downloaded.size()) throw Error("no downloaded snapshot number " + std::to_string(i));
    return Ptr(new Snapshot(c.downloaded[size_t(i)]));
  });
}

// Never touches the SDK: the wrapper's finalizers may destroy the SDK first.
EXPORT void nl_remote_control_session_destroy(void*, void* r) { delete static_cast<Session*>(r); }
