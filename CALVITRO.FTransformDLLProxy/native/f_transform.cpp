// Native F-transform library f_transform.dll, bound by CALVITRO.FTransformDLLProxy.Proxy through
// the g++ mangled names of these plain C++ functions.
//
// A uniform fuzzy partition with triangular basic functions: on one dimension with points
// x = 0..N-1 and points per base h the nodes are c_k = k*h, A_k(x) = max(0, 1 - |x - c_k|/h).
// Every weight is kept as a whole number, W_k(x) = max(0, S - |a*x - k*S|) = S*A_k(x), and the
// sums are divided once, so a constant input comes back exactly:
//   points per base h:  a = 1, S = h, n = 1 + ceil((N-1)/h) nodes;
//   n_parts p:          a = p, S = N-1, n = p+1 nodes spread evenly (h = (N-1)/p).
// A point lies between node k = floor(a*x/S) and k+1, so only two weights per dimension are
// non-zero and every transform is linear in the number of points.
//
// Status codes, as Proxy.CheckForExceptions reads them: 0 done, 1 the component array size is
// wrong, 2 invalid arguments, 3 the data array size is not rows*cols, 4 any other failure.
#include <cmath>
#include <vector>

namespace {

const int DONE = 0;
const int BAD_COMPONENT_SIZE = 1;
const int BAD_ARGUMENTS = 2;
const int BAD_DATA_SIZE = 3;
const int FAILED = 4;

// One dimension of the partition: scale a, whole-number base S and node count n.
struct Axis {
    long long a;
    long long S;
    int n;
    // Node k left of (or at) point x, and the weights of k and k+1 (times S).
    void weights(long long x, int& k, double& wk, double& wk1) const {
        long long ax = a * x;
        k = (int)(ax / S);
        long long rem = ax - k * S;
        wk = (double)(S - rem);
        wk1 = (double)rem;
    }
};

int numberOfComponents(long long size, long long h) {
    if (size <= 1 || h <= 0) return 1;
    return (int)(1 + (size - 1 + h - 1) / h);
}

// Builds the axis of one dimension of the given length, or returns false for bad arguments.
bool makeAxis(int length, int n_parts, int points_per_base, Axis& axis) {
    if (length < 1) return false;
    if (n_parts == 0 && points_per_base >= 2) {
        axis.a = 1;
        axis.S = points_per_base;
        axis.n = numberOfComponents(length, points_per_base);
        return true;
    }
    if (points_per_base == 0 && n_parts > 0 && n_parts <= length - 1) {
        axis.a = n_parts;
        axis.S = length - 1;
        axis.n = n_parts + 1;
        return true;
    }
    return false;
}

struct Weights {
    std::vector<int> k;
    std::vector<double> w0, w1;
};

Weights axisWeights(const Axis& axis, int length) {
    Weights w;
    w.k.resize(length);
    w.w0.resize(length);
    w.w1.resize(length);
    for (int x = 0; x < length; x++) axis.weights(x, w.k[x], w.w0[x], w.w1[x]);
    return w;
}

void direct2D(const double* data, double* components, int rows, int cols, const Axis& ra, const Axis& ca) {
    Weights rw = axisWeights(ra, rows), cw = axisWeights(ca, cols);
    std::vector<double> num((size_t)ra.n * ca.n, 0.0), rowSum(ra.n, 0.0), colSum(ca.n, 0.0);
    for (int r = 0; r < rows; r++) {
        rowSum[rw.k[r]] += rw.w0[r];
        if (rw.w1[r] != 0) rowSum[rw.k[r] + 1] += rw.w1[r];
    }
    for (int c = 0; c < cols; c++) {
        colSum[cw.k[c]] += cw.w0[c];
        if (cw.w1[c] != 0) colSum[cw.k[c] + 1] += cw.w1[c];
    }
    for (int r = 0; r < rows; r++) {
        int k = rw.k[r];
        for (int c = 0; c < cols; c++) {
            int l = cw.k[c];
            double m = data[(size_t)r * cols + c];
            double* top = &num[(size_t)k * ca.n + l];
            top[0] += m * rw.w0[r] * cw.w0[c];
            if (cw.w1[c] != 0) top[1] += m * rw.w0[r] * cw.w1[c];
            if (rw.w1[r] != 0) {
                double* bottom = top + ca.n;
                bottom[0] += m * rw.w1[r] * cw.w0[c];
                if (cw.w1[c] != 0) bottom[1] += m * rw.w1[r] * cw.w1[c];
            }
        }
    }
    for (int k = 0; k < ra.n; k++)
        for (int l = 0; l < ca.n; l++)
            components[(size_t)k * ca.n + l] = num[(size_t)k * ca.n + l] / (rowSum[k] * colSum[l]);
}

void inverse2D(double* data, const double* components, int rows, int cols, const Axis& ra, const Axis& ca) {
    Weights rw = axisWeights(ra, rows), cw = axisWeights(ca, cols);
    double scale = (double)ra.S * (double)ca.S;
    for (int r = 0; r < rows; r++) {
        const double* top = &components[(size_t)rw.k[r] * ca.n];
        for (int c = 0; c < cols; c++) {
            int l = cw.k[c];
            double upper = top[l] * cw.w0[c] + (cw.w1[c] != 0 ? top[l + 1] * cw.w1[c] : 0.0);
            double value = upper * rw.w0[r];
            if (rw.w1[r] != 0) {
                const double* bottom = top + ca.n;
                value += (bottom[l] * cw.w0[c] + (cw.w1[c] != 0 ? bottom[l + 1] * cw.w1[c] : 0.0)) * rw.w1[r];
            }
            data[(size_t)r * cols + c] = value / scale;
        }
    }
}

// Checks the arguments of a 2D transform, builds both axes and runs the direct or the inverse one.
int run2D(bool inverse, double* data, double* components, int rows, int cols, int n_parts, int points_per_base,
          int size_of_data, int size_of_components) {
    Axis ra, ca;
    if (data == 0 || components == 0) return BAD_ARGUMENTS;
    if (!makeAxis(rows, n_parts, points_per_base, ra) || !makeAxis(cols, n_parts, points_per_base, ca))
        return BAD_ARGUMENTS;
    if ((long long)rows * cols != size_of_data) return BAD_DATA_SIZE;
    if ((long long)ra.n * ca.n != size_of_components) return BAD_COMPONENT_SIZE;
    try {
        if (inverse)
            inverse2D(data, components, rows, cols, ra, ca);
        else
            direct2D(data, components, rows, cols, ra, ca);
    } catch (...) {
        return FAILED;
    }
    return DONE;
}

}  // namespace

int computeNumOfComponents(int size_of_array, int points_per_base) {
    return numberOfComponents(size_of_array, points_per_base);
}

int directFTransform(double* data, int size_of_data, int points_per_base, double* components, int size_of_components) {
    if (data == 0 || components == 0 || size_of_data < 1 || points_per_base < 2) return BAD_ARGUMENTS;
    if (numberOfComponents(size_of_data, points_per_base) != size_of_components) return BAD_COMPONENT_SIZE;
    try {
        Axis axis;
        makeAxis(size_of_data, 0, points_per_base, axis);
        std::vector<double> num(axis.n, 0.0), sum(axis.n, 0.0);
        for (int x = 0; x < size_of_data; x++) {
            int k;
            double w0, w1;
            axis.weights(x, k, w0, w1);
            num[k] += data[x] * w0;
            sum[k] += w0;
            if (w1 != 0) {
                num[k + 1] += data[x] * w1;
                sum[k + 1] += w1;
            }
        }
        for (int k = 0; k < axis.n; k++) components[k] = num[k] / sum[k];
    } catch (...) {
        return FAILED;
    }
    return DONE;
}

double inverseFTransform(double* components, int number_of_components, int points_per_base, double x) {
    // No status code can be returned here: arguments that give no value give 0.
    if (components == 0 || number_of_components < 1 || points_per_base < 2 || !std::isfinite(x)) return 0.0;
    double h = points_per_base;
    double k = std::floor(x / h);
    double value = 0.0;
    // Node k weighs (k+1)*h - x and node k+1 weighs x - k*h; both are whole numbers for whole x.
    if (k >= 0 && k < number_of_components) value += components[(int)k] * ((k + 1) * h - x);
    if (k + 1 >= 0 && k + 1 < number_of_components) value += components[(int)k + 1] * (x - k * h);
    return value / h;
}

int directFTransform2D(double* data, double* components, int rows, int cols, int n_parts, int points_per_base, int size_of_data, int size_of_components) {
    return run2D(false, data, components, rows, cols, n_parts, points_per_base, size_of_data, size_of_components);
}

int inverseFTransform2D(double* data, double* components, int rows, int cols, int n_parts, int points_per_base, int size_of_data, int size_of_components) {
    return run2D(true, data, components, rows, cols, n_parts, points_per_base, size_of_data, size_of_components);
}

int imageFTFilter(double* data, int rows, int cols, int points_per_base) {
    Axis ra, ca;
    if (data == 0 || !makeAxis(rows, 0, points_per_base, ra) || !makeAxis(cols, 0, points_per_base, ca))
        return BAD_ARGUMENTS;
    try {
        std::vector<double> components((size_t)ra.n * ca.n);
        direct2D(data, &components[0], rows, cols, ra, ca);
        inverse2D(data, &components[0], rows, cols, ra, ca);
    } catch (...) {
        return FAILED;
    }
    return DONE;
}
