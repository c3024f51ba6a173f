Shader "LiquidBeautiful" {}
